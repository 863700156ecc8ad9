using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Elritor
{
	public class DX9Demo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private readonly bool windowed = true;
		private Device device = null;
        private VertexBuffer vertexBuffer = null;
        /// <summary>
        /// Transformed vertices are already in window pixel coordinates (x, y, z, rhw, colour), so
        /// no world or view matrices are set up.
        /// </summary>
        private static CustomVertex.TransformedColored[] m_aVertices = new CustomVertex.TransformedColored[]{
																																																												 new CustomVertex.TransformedColored( 120.0f, 120.0f, 1.0f, 1.0f, 0),
																																																												 new CustomVertex.TransformedColored( 200.0f, 200.0f, 1.0f, 1.0f, 0 ),
																																																												 new CustomVertex.TransformedColored(  30.0f, 200.0f, 1.0f, 1.0f, 0x7FFFFFFF) };

		public DX9Demo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Name = "DX9Demo";
			this.Text = "Vertex Buffer Demo";
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			DX9Demo demo = new DX9Demo();
			// The device must exist before Run starts calling DrawScene.
			demo.InitDirect3D();
			demo.Run();
		
		}

		public void Run()
		{
			Show();

			// While the form is still valid, render and process messages
			while(this.Created)
			{
				DrawScene();
				// Keeps the window responsive; the loop ends once the form is closed.
				Application.DoEvents();
			}
		}
		
		private void InitDirect3D()
		{
			// Set up the presentation parameters
			PresentParameters presentParams = new PresentParameters();

			presentParams.Windowed = windowed;

			if(windowed)
			{
				presentParams.SwapEffect = SwapEffect.Copy;
			}
			else
			{
				presentParams.SwapEffect = SwapEffect.Flip;
				presentParams.BackBufferFormat = Manager.Adapters.Default.CurrentDisplayMode.Format;
				presentParams.BackBufferWidth = Manager.Adapters.Default.CurrentDisplayMode.Width;  
				presentParams.BackBufferHeight = Manager.Adapters.Default.CurrentDisplayMode.Height;
				presentParams.FullScreenRefreshRateInHz = 0;
				presentParams.PresentationInterval = PresentInterval.One;  
			}

			// Create the device
			device = new Device(
				0, 
				DeviceType.Hardware, 
				this, 
				CreateFlags.SoftwareVertexProcessing,
				presentParams
				);

			// Hook the on reset event
			device.DeviceReset += new EventHandler(this.OnDeviceReset);

			// Call one manually the first time to setup the device
			this.OnDeviceReset(device, null);
		}

		public void OnDeviceReset(object sender, EventArgs e)
		{
			// OnDeviceReset is also called directly from InitDirect3D with the device as sender,
			// so the sender must always be a Device.
			Device d = (Device)sender;
	
			// Turn off D3D lighting, since we are providing our own vertex colors
			d.RenderState.Lighting = false;

			// Create the vertex buffer.
          
			if(null != vertexBuffer)
				vertexBuffer.Dispose ();

			// The buffer lives in Pool.Default, so its contents are lost when the device resets;
			// that is why it is recreated here on every reset. Any previous buffer is disposed
			// first.
			vertexBuffer = new VertexBuffer(m_aVertices[0].GetType(), m_aVertices.Length, d,
							Usage.WriteOnly, CustomVertex.TransformedColored.Format, Pool.Default);

			// Initialize the vertex buffer.
			vertexBuffer.SetData(m_aVertices, 0, 0);

			// Set the vertex format for the vertex buffer (same as the vertex structure used to fill it).
			d.VertexShader = null;
			// This format must match the vertex type the buffer was created with, or the stream is
			// read with the wrong layout.
			d.VertexFormat = CustomVertex.TransformedColored.Format;

			d.SetStreamSource(0, vertexBuffer, 0);
		}

		/// <summary>
		/// The triangle count is Length / 3, so three vertices draw one triangle; leftover vertices
		/// are ignored.
		/// </summary>
		private void DrawScene()
		{
			// Clear the backbuffer to a blue color 
			device.Clear( ClearFlags.Target, Color.CornflowerBlue, 1.0f, 0);

			// Begin the scene 
			device.BeginScene();

			// Rendering of scene objects can happen here
			device.DrawPrimitives(PrimitiveType.TriangleList, 0, m_aVertices.Length / 3);

			// End the scene
			device.EndScene();
			device.Present();
		}
	}
}
