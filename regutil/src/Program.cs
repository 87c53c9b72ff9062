/*
 * Loads a .NET assembly from a file path and registers or unregisters it for COM with
 * RegistrationServices. Main reads an optional switch, loads the assembly, then acts on the switch
 * letter, printing results and exception messages through outp.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;

namespace regutil
{
    class Program
    {
        public static void outp(string s)
        { Console.Out.WriteLine(s); }
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                string sfile = "";
                // Registration is the default when only a file path is given.
                char cmd = 'r';

                RegistrationServices reg = new RegistrationServices();

                if ((args[0][0] == '/') || (args[0][0] == '-'))
                {
                        // A switch needs a letter after its prefix and a file argument after it;
                        // otherwise usage is printed and nothing loads.
                        if ((args[0].Length < 2) || (args.Length < 2))
                        {
                            outp("Usage: regutil [/r|/u] file");
                            return;
                        }
                        // Only the second character is read, so "/register" acts as "/r"; other
                        // letters match no case and print nothing.
                        cmd = args[0][1];
                        sfile = args[1];
                }
                else
                {
                    sfile=args[0];
                }


                Assembly assembly = null;
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(sfile);
                    assembly = AppDomain.CurrentDomain.Load(name);
                }
                catch (Exception e)
                {
                    // A load failure leaves assembly null, which skips the switch.
                    outp(e.Message);
                }

                if (assembly != null)
                {

                    try
                    {
                        switch (cmd)
                        {
                            case 'U': 
                            case 'u':
                                // A false return prints nothing.
                                if (reg.UnregisterAssembly(assembly))
                                {
                                    outp("UnregisterAssembly Success");
                                }
                                break;

                            case 'R': 
                            case 'r':
                                // SetCodeBase also records the assembly's code base in the
                                // registry.
                                if (reg.RegisterAssembly(assembly, AssemblyRegistrationFlags.SetCodeBase))
                                {
                                    outp("RegisterAssembly Success");
                                }
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        outp(e.Message);
                    }
                }
            }

        }
    }

                        


}
