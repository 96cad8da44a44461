/*
 * Finds a referenced assembly in a list of folders when the runtime asks for it, and loads it from
 * there. Load has the signature of a ResolveEventHandler and reads the folders set through Path,
 * so Path must be assigned before the first lookup.
 */
using System;
using System.Reflection;
using System.IO;

namespace ValtaTix
{
    class DLLoader
    {
        static Array mPath;
        static internal Assembly Load( Object pSender, ResolveEventArgs pArgs )
        {
            string tmp="";
            foreach( AssemblyName tAsm in Assembly.GetExecutingAssembly().GetReferencedAssemblies() )
                if( tAsm.FullName.Split(',')[0]==pArgs.Name.Split(',')[0]  )
                {
                    foreach( string path in mPath )
                    {
                        tmp = path;
                        if( !tmp.EndsWith( "\\" ))
                            tmp += "\\";                                     
                        tmp = tmp + pArgs.Name.Split(',')[0] + ".dll";
                        if( File.Exists( tmp ))
                            return System.Reflection.Assembly.LoadFrom( tmp );
                    }
                }

                // Reached when no file exists: null lets the runtime report the assembly as not
                // found.
                return null;
        }
        static internal Array Path
        {
            get { return mPath; }
            set { mPath = value; }
        }
    }
}
