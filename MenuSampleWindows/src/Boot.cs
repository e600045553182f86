using System;

namespace Menu_Sample_Windows
{
	/// <summary>
	/// The main class.
	/// </summary>
	public static class Boot
	{ 
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			// Disposing the game when Run returns releases the graphics device and content.
			using (var game = new Menu_Sample_Windows.MenuSampleApplication())
				game.Run();
		}
	}
}
