using System;
using System.Reflection;
using System.IO;

namespace ValtaTix
{
    /// <summary>
    /// Resolves referenced assemblies from the folders in Path when the default probing does not
    /// find them.
    /// </summary>
    class DLLoader
    {
        static Array mPath;
        /// <summary>
        /// AssemblyResolve handler. Only names matching a referenced assembly (compared on the text
        /// before the first comma) are searched. Folders are tried in order and the first existing
        /// file wins.
        /// </summary>
        static internal Assembly Load( Object pSender, ResolveEventArgs pArgs )
        {
            string tmp="";
            foreach( AssemblyName tAsm in Assembly.GetExecutingAssembly().GetReferencedAssemblies() )
                if( tAsm.FullName.Substring(0, tAsm.FullName.IndexOf(","))==pArgs.Name.Substring(0, pArgs.Name.IndexOf(","))  )
                {
                    foreach( string path in mPath )
                    {
                        tmp = path;
                        if( !tmp.EndsWith( "\\" ))
                            tmp += "\\";                                     
                        // A request for "Foo, Version=..." in folder "C:\lib" gives
                        // "C:\lib\Foo.dll".
                        tmp = tmp + pArgs.Name.Substring(0, pArgs.Name.IndexOf("," )) + ".dll";
                        if( File.Exists( tmp ))
                            return System.Reflection.Assembly.LoadFrom( tmp );
                    }
                }

                // Reached when no file exists; tmp then holds the last path built, or "" if
                // nothing was searched.
                return System.Reflection.Assembly.LoadFrom( tmp );
        }
        static internal Array Path
        {
            get { return mPath; }
            set { mPath = value; }
        }
    }
}
