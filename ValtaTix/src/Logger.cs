/*
 * Opens a new log file each time it is constructed, under BasePath\data\log, after deleting old
 * files in that folder. The file name is a timestamp plus the process ID. Month, day, hour and
 * minute are two digits, but seconds are not padded, so minute 7 and second 5 give "075". Each
 * Write adds a line starting with the time and flushes it.
 */
using System;
using System.IO;

namespace ValtaTix
{
    class Logger
    {
        private StreamWriter mSw;

        public Logger( string BasePath )
        {
            string tPath = BasePath + "\\data\\log\\";
            string tFile = DateTime.Now.Year.ToString() +
                                    DateTime.Now.Month.ToString( "d2" ) +
                                    DateTime.Now.Day.ToString( "d2" ) +
                                    "." +
                                    DateTime.Now.Hour.ToString( "d2" ) +
                                    DateTime.Now.Minute.ToString( "d2" ) +
                                    DateTime.Now.Second.ToString() + "_" +
                                    OS6Security.GetCurrentPid() + ".log";
            if( !Directory.Exists( tPath ) )
                Directory.CreateDirectory( tPath );


            string[] tFiles = Directory.GetFiles( tPath );
            // Deletes any file created more than 10 days ago; subdirectories are left alone.
            for( int i = 0; i < tFiles.Length; i++ )
                if( File.GetCreationTime( tFiles[i] ).AddDays( 10 ) < DateTime.Now )
                    File.Delete( tFiles[i] );

            // Append mode means a second logger in the same process and second reuses the file
            // instead of overwriting it.
            mSw = new StreamWriter( tPath + tFile, true );
        }

        public void Write(string pMessage)
        {
            mSw.WriteLine(DateTime.Now.ToLongTimeString() + " : " + pMessage);
            // Flushing after each line puts entries in the file without closing the writer.
            mSw.Flush();
        }
        public void Write(string pMessage, string tModule)
        {
            // The module goes in brackets right before the message with no space, so module "Net"
            // gives "[Net]message".
            pMessage = "[" + tModule + "]" + pMessage;
            Write(pMessage);
        }
    }
}
