// A plain stand-in for Managed DirectX 9 (Microsoft.DirectX.Direct3D), which needs Windows and a Direct3D
// device. It holds only what src/DX9Demo.cs uses and draws into its window with System.Drawing.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType
	{
		Hardware
	}

	public enum CreateFlags
	{
		SoftwareVertexProcessing
	}

	public enum SwapEffect
	{
		Flip,
		Copy
	}

	public enum PresentInterval
	{
		One
	}

	public enum Format
	{
		R5G6B5,
		X8R8G8B8
	}

	public enum Usage
	{
		WriteOnly
	}

	public enum Pool
	{
		Default
	}

	public enum ClearFlags
	{
		Target
	}

	public enum PrimitiveType
	{
		TriangleList
	}

	[Flags]
	public enum VertexFormats
	{
		Transformed = 4,
		Diffuse = 64
	}

	public enum LockFlags
	{
		None
	}

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
		public Format BackBufferFormat;
		public int BackBufferWidth;
		public int BackBufferHeight;
		public int FullScreenRefreshRateInHz;
		public PresentInterval PresentationInterval;
	}

	public struct DisplayMode
	{
		public Format Format;
		public int Width;
		public int Height;
	}

	public class AdapterInformation
	{
		public DisplayMode CurrentDisplayMode
		{
			get
			{
				Screen screen = Screen.PrimaryScreen;
				DisplayMode mode = new DisplayMode();
				mode.Format = screen.BitsPerPixel == 16 ? Format.R5G6B5 : Format.X8R8G8B8;
				mode.Width = screen.Bounds.Width;
				mode.Height = screen.Bounds.Height;
				return mode;
			}
		}
	}

	public class AdapterList
	{
		public AdapterInformation Default
		{
			get { return new AdapterInformation(); }
		}
	}

	public static class Manager
	{
		public static AdapterList Adapters
		{
			get { return new AdapterList(); }
		}
	}

	public static class CustomVertex
	{
		public struct TransformedColored
		{
			public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;
			internal float X;
			internal float Y;
			internal int Color;

			/// <summary>
			/// Z and rhw are dropped in this stub, while the Direct3D structure keeps them in its Z
			/// and Rhw fields.
			/// </summary>
			public TransformedColored(float xvalue, float yvalue, float zvalue, float rhwvalue, int color)
			{
				X = xvalue;
				Y = yvalue;
				Color = color;
			}
		}
	}

	public class VertexBuffer : IDisposable
	{
		internal CustomVertex.TransformedColored[] Vertices;

		/// <summary>
		/// Every argument is ignored here; Direct3D would allocate room for that many vertices on
		/// the device.
		/// </summary>
		public VertexBuffer(Type typeVertexType, int numberVertices, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
		{
		}

		public void SetData(object data, int lockAtOffset, LockFlags flags)
		{
			Vertices = (CustomVertex.TransformedColored[])((Array)data).Clone();
		}

		public void Dispose()
		{
			Vertices = null;
		}
	}

	public class RenderStates
	{
		public bool Lighting { get; set; }
	}

	public class Device
	{
		private readonly Control window;
		private readonly RenderStates renderState = new RenderStates();
		private Bitmap backBuffer;
		private VertexBuffer streamSource;

		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
		{
			window = renderWindow;
			backBuffer = new Bitmap(window.ClientSize.Width, window.ClientSize.Height);
			window.BackgroundImageLayout = ImageLayout.Stretch;
			window.Resize += new EventHandler(OnWindowResize);
		}

		public event EventHandler DeviceReset;

		public RenderStates RenderState
		{
			get { return renderState; }
		}

		public object VertexShader { get; set; }

		public VertexFormats VertexFormat { get; set; }

		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
		{
			streamSource = streamData;
		}

		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
		{
			using (Graphics graphics = Graphics.FromImage(backBuffer))
			{
				graphics.Clear(color);
			}
		}

		/// <summary>
		/// BeginScene and EndScene do nothing in this stub, unlike Direct3D, where drawing must sit
		/// between them.
		/// </summary>
		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		// Each triangle is filled flat in its first vertex's colour; alpha blending is off, so alpha is not used.
		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
		{
			// Direct3D's default Gouraud shading would blend the three vertex colours instead;
			// primitiveType is also ignored here.
			CustomVertex.TransformedColored[] vertices = streamSource.Vertices;
			using (Graphics graphics = Graphics.FromImage(backBuffer))
			{
				for (int first = startVertex; first < startVertex + 3 * primitiveCount; first += 3)
				{
					PointF[] corners = new PointF[3];
					for (int corner = 0; corner < 3; corner++)
					{
						corners[corner] = new PointF(vertices[first + corner].X, vertices[first + corner].Y);
					}
					using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, Color.FromArgb(vertices[first].Color))))
					{
						graphics.FillPolygon(brush, corners);
					}
				}
			}
		}

		public void Present()
		{
			window.BackgroundImage = backBuffer;
			window.Invalidate();
		}

		private void OnWindowResize(object sender, EventArgs e)
		{
			backBuffer = new Bitmap(window.ClientSize.Width, window.ClientSize.Height);
			streamSource = null;
			if (DeviceReset != null)
			{
				DeviceReset(this, EventArgs.Empty);
			}
		}
	}
}
