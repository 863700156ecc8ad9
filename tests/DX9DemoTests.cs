using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Elritor.Tests
{
	public class DX9DemoTests
	{
		// Runs DX9Demo.Main as the program starts it; once the window shows, each timer tick runs the next
		// step on it, and the tick after the last step closes it. Main must then return.
		private static void RunMain(params Action<Form>[] steps)
		{
			Exception failure = null;
			Thread thread = new Thread(() =>
			{
				int step = 0;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 300;
				timer.Tick += (sender, e) =>
				{
					if (Application.OpenForms.Count == 0)
						return;
					Form form = Application.OpenForms[0];
					if (step < steps.Length)
						steps[step++](form);
					else
						form.Close();
				};
				// Under Mono a timer ticks only on a thread that already has a message queue.
				Application.DoEvents();
				timer.Start();
				try
				{
					typeof(DX9Demo).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
				}
				catch (Exception exception)
				{
					failure = exception;
				}
				timer.Dispose();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			Assert.True(thread.Join(TimeSpan.FromSeconds(30)), "Main did not return after the window was closed");
			Assert.Null(failure);
		}

		[Fact]
		public void MainDrawsTheTriangleOverCornflowerBlueUntilTheWindowIsClosed()
		{
			Bitmap frame = null;
			RunMain(form => frame = new Bitmap(form.BackgroundImage));
			Assert.Equal(Color.CornflowerBlue.ToArgb(), frame.GetPixel(5, 5).ToArgb());
			Assert.NotEqual(Color.CornflowerBlue.ToArgb(), frame.GetPixel(117, 180).ToArgb());
		}

		[Fact]
		public void ResizingTheWindowResetsTheDeviceAndTheTriangleIsStillDrawn()
		{
			Bitmap frame = null;
			RunMain(form => form.ClientSize = new Size(480, 360), form => frame = new Bitmap(form.BackgroundImage));
			Assert.Equal(new Size(480, 360), frame.Size);
			Assert.Equal(Color.CornflowerBlue.ToArgb(), frame.GetPixel(479, 359).ToArgb());
			Assert.NotEqual(Color.CornflowerBlue.ToArgb(), frame.GetPixel(117, 180).ToArgb());
		}
	}
}
