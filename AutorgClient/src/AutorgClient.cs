/*
 * Runs a command-line client that forwards its arguments, one string per write, over a local TCP
 * socket to a separate autorg_kek server process and reports the outcome through console output
 * and the process exit code. Main parses the options; server start, server stop and data-file
 * execution are mutually exclusive, while help and version run as they are met. StartServer
 * launches the server executable and polls it with Request until it acknowledges. StopServer,
 * ShowVersion and Execute each build a request list and treat an empty reply list from Request as
 * a failed connection.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Text.RegularExpressions;

public class AutorgClient
{

    /// <summary>
    /// Main sets this only when the AUTORG_KEK_CLIENT_DEBUG environment variable is exactly "1"; it
    /// only adds console tracing and never changes what is sent.
    /// </summary>
    private static bool DEBUG = false; // tracing client

    private const String HELP_MESSAGE = 
            "Usage: autorg_kek[options] <datafile(s)>\n" +
            "Options:\n"+ 
            "  -h, --help show this help message and exit  --mininterval=MININTERVAL\n"+
            "                        Minimum acceptable Guinier interval length in points.\n"+
            "                       (default: 3)\n" +
            "  --smaxrg=SMAXRG Maximum acceptable SmaxRg value. (default: 1.3)\n" +
            "  --sminrg=SMINRG Minimum acceptable SminRg value. (default unlimited)\n" +
            "  -o OUTPUT, --output=OUTPUT\n" +
            "                        Relative or absolute path to save result\n" +
            "  -f FORMAT, --format=FORMAT\n" +
            "                        Output format, either of: csv, ssv\n" +
            "  -A, --ATSAS           output ATSAS autorg columns only\n" +
            "  -r, --robust          output result even if it is quite bad\n" +
            "  -S, --start_server    start server\n" +
            "  -P, --stop_server     stop server\n" +
            "  -v, --version show the appication's version info\n";

    private const String HOST = "localhost"; // localhost
    private const Int32 PORT = 49999; // port at which server is listening
    private const String START_SERVER = "--start_server";
    private const String ASK_READY = "ASK_READY";
    private const String STOP_SERVER = "--stop_server";
    private const String EXECUTE = "EXECUTE";
    private const String OUTPUT = "--output";
    private const String ATSAS = "--ATSAS";
    private const String ROBUST = "--robust";
    private const String HELP = "--help";
    private const String VERSION = "--version";
    private const String SUCCESS = "SUCCESS";
    private const String MESSAGE = "MESSAGE";
    private const String ACK = "ACK";

    /// <summary>
    /// Each element of args goes out as its own UTF-8 write, followed by a single read of at most
    /// 1024 bytes, so the server answers every element and only the last reply is kept. Any
    /// exception, including a refused connection, is swallowed and yields an empty list, which is
    /// how every caller detects an unreachable server.
    /// </summary>
    public static List<String> Request(ref List<String> args, bool silent = true)
    {
        List<String> tokens = new List<String>();
        try
        {

            // creating tcp connection with server
            TcpClient client = new TcpClient();
            if (DEBUG)
                Console.WriteLine("Connecting.....");
            client.Connect(HOST, PORT);
            Stream stream = client.GetStream();

            
            UTF8Encoding encoder = new UTF8Encoding();
            String message = "";

            List<String>.Enumerator arg = args.GetEnumerator();

            // Converting message to byte
            while (arg.MoveNext())
            {

                if (DEBUG)
                    Console.WriteLine("Sending " + arg.Current);
                byte[] buffer = encoder.GetBytes(arg.Current);

                // Writing message to the server
                stream.Write(buffer, 0, buffer.Length);

                //Reading the response coming from the server
                byte[] rec_buffer = new byte[1024];

                // Store it into rec_buffer
                int k = stream.Read(rec_buffer, 0, 1024);

                message = Encoding.UTF8.GetString(rec_buffer, 0, k);

                if (DEBUG)
                    Console.WriteLine(message);
            }

            client.Close(); // closing client

            // A last reply of exactly SUCCESS or ACK is passed through unchanged as the only
            // token.
            if (message == SUCCESS || message == ACK)
            {
                Environment.ExitCode = 0;
                tokens.Add(message);
            }
            else
            {

                // For a reply such as "MESSAGE;file not found" the replace returns "file not
                // found", which differs from the input, so it is returned with exit code 0; a
                // reply without that prefix comes back unchanged and is returned as-is with exit
                // code 1.
                String pattern = @"MESSAGE;(.*)";
                String replacement = "$1";

                Regex rgx = new Regex(pattern);
                String result = rgx.Replace(message, replacement);

                if (DEBUG)
                {
                    Console.WriteLine("Original String:    '{0}'", message);
                    Console.WriteLine("Replacement String: '{0}'", result);
                }

                if (result == message)
                {
                    Environment.ExitCode = 1;
                    tokens.Add(message);
                }
                else
                {
                    tokens.Add(result);
                    Environment.ExitCode = 0;
                }
            }

        }
        catch (Exception e)
        {
            if(!silent)
                Console.WriteLine("Error..... " + e.StackTrace);
        }

        // Empty only when an exception was caught; otherwise it holds exactly one string.
        return tokens;
    }


    /// <summary>
    /// Changes the process working directory to the parent of the directory holding this assembly,
    /// so the relative executables path below resolves from there.
    /// </summary>
    public static void StartServer()
    {
        try
        {
            string Location = System.IO.Path.GetDirectoryName(typeof(AutorgClient).Assembly.Location);
            string parent = Path.GetDirectoryName(Location);
            Directory.SetCurrentDirectory(parent);

            if (DEBUG)
                Console.WriteLine("current directory={0} \n", parent);

            ProcessStartInfo s = new ProcessStartInfo(Path.Combine("executables", "autorg_kek.exe"));
            // The server is started in its own server mode and not awaited; readiness is checked
            // by polling instead.
            s.Arguments = "-S";
            s.UseShellExecute = false;
            Process.Start(s);

            List<String> request = new List<String>();
            request.Add(ASK_READY);

            bool ok_received = false;
            Int32 count = 0;
            // When the server is not yet listening, Request returns an empty list and response[0]
            // throws, which the inner catch absorbs so the loop retries. Because the check uses
            // the value before incrementing, the timeout exception is thrown at the start of the
            // 62nd pass, after 61 attempts spaced one second apart.
            while (!ok_received)
            {
                if(count++ > 60)
                    throw new System.Exception("Server did'nt reply in an expected time!");
                try
                {
                    List<String> response = Request(ref request);
                    if (response[0] == ACK)
                        ok_received = true;
                }
                catch (System.Exception e)
                {
                    if (DEBUG)
                        Console.WriteLine("Not Ready:" + e.StackTrace);
                }

                Thread.Sleep(1000);
            }

        }
        catch (Exception e)
        {
            // Reached on the polling timeout or a failure to change directory or launch the
            // executable; the exit code is set to 1.
            Console.WriteLine("Error..... " + e.StackTrace);
            Environment.ExitCode = 1;
        }
    }

    public static void StopServer()
    {
        List<String> request = new List<String>();
        request.Add(STOP_SERVER);
        // Only a failed connection is reported; whatever the server answers to the stop request is
        // not inspected.
        if (Request(ref request).Count == 0)
        {
            Console.WriteLine("Can't connect to the autorg_kek server!");
            Environment.ExitCode = 1;
        }
    }

    public static void ShowHelp()
    {
        Console.Write(HELP_MESSAGE);
    }

    public static void ShowVersion()
    {

        List<String> request = new List<String>();
        request.Add(VERSION);
        
        // The version text is the server's reply, so this needs a running server.
        List<String> result = Request(ref request);
        if (result.Count > 0)
        {
            Console.WriteLine(result[0]);
            Environment.ExitCode = 0;
        }
        else
        {
            Console.WriteLine("Can't connect to the autorg_kek server!");
            Environment.ExitCode = 1;
        }

    }

    /// <summary>
    /// The request order is fixed: the input paths, then the output path (an empty string when -o
    /// was not given), then the optional ATSAS and ROBUST flags, and EXECUTE last.
    /// </summary>
    public static void Execute(ref List<String> input_files, String output_file, bool atsas, bool robust)
    {
        List<String> request = new List<String>(input_files);

        request.Add(output_file);

        if (atsas)
            request.Add(ATSAS);
        if(robust)
            request.Add(ROBUST);

        request.Add(EXECUTE);
                
        if (Request(ref request).Count == 0)
        {
            Console.WriteLine("Can't connect to the autorg_kek server!");
            Environment.ExitCode = 1;
        }

    }

    public static void Main(String[] args)
    {

        // checking debug mode setting 
        String debugEnv = System.Environment.GetEnvironmentVariable("AUTORG_KEK_CLIENT_DEBUG");
        // Any other value, including an unset variable, leaves tracing off.
        if (debugEnv == "1")
        {
            DEBUG = true;
            Console.WriteLine("autorg_kek_client started in debugging mode.");
        }

        bool start_server = false;
        bool stop_server = false;
        bool atsas = false;
        bool robust = false;
        List<String> input_files = new List<String>();
        String output = "";
        // Remembers which argument was consumed as the output path, so the else branch below does
        // not also add it as an input file.
        int output_index = -1;

        if (args.Length == 0)
        {
            // Help is printed, but execution continues; with no arguments the loop does nothing
            // and no request is made.
            ShowHelp();
        }

        for (int i = 0; i < args.Length; i++)
        {

            if (DEBUG)
                Console.WriteLine("args[{0}]={1} \n", i, args[i]);

            String token = args[i];
            if (token == "-S" || token == START_SERVER)
                start_server = true;
            else if (token == "-P" || token == STOP_SERVER)
                stop_server = true;
            else if (token == "-o" || token == OUTPUT)
            {
                // If -o is the last argument it has no value and is silently ignored, leaving
                // output empty.
                if (i < args.Length - 1)
                {
                    output_index = i + 1;
                    output = args[output_index];
                }
            }
            else if (token == "-A" || token == ATSAS)
                atsas = true;
            else if (token == "-r" || token == ROBUST)
                robust = true;
            else if (token == "-h" || token == HELP)
                ShowHelp();
            else if (token == "-v" || token == VERSION)
                ShowVersion();
            else
            {
                // Any unrecognised token, including unknown options, is treated as a data file
                // name.
                if(output_index < 0 || i != output_index)
                    input_files.Add(token);
            }
        }

        // Starting the server takes precedence when both -S and -P are given, and in either case
        // any data files are not executed.
        if (start_server || stop_server)
        {
            if(start_server)
                StartServer();
            else
                StopServer();
        }
        else
        {
            if(input_files.Count > 0)
                Execute(ref input_files, output, atsas, robust);
        }
    }

}
