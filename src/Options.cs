using System;

namespace Sellaren
{
	public class Options
	{
		public static bool runprofiler;
		public static bool nointro;
        public static bool skipmenu = false;
        
        public const string PREFS_COMMAND_LINE_ARGS = "commandLineArgs";

        /// <summary>
        /// Gets the command line arguments passed to the process in which this game is running.
        /// </summary>
        /// <returns>The command line arguments.</returns>
        static internal string[] GetCommandLineArgs()
        {
            // The first element is normally the executable path, so real arguments start at index
            // 1.
            string[] args = Environment.GetCommandLineArgs();
            
            return args;
        }

        /// <summary>
        /// Currently does nothing, so the static flags keep their field defaults until set
        /// elsewhere.
        /// </summary>
        public static void Initialize()
        {
            
        }

	}

}
