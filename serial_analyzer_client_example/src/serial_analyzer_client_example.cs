/*
 * Drives a remote analysis service over one TCP connection by sending plain-text command words and
 * reading a text reply to each. Every command goes through Send, which writes the command and then
 * blocks for the answer, so commands and replies alternate in strict order. The connect step opens
 * the socket and stores the client and stream in static fields that every later call uses. A run
 * then sends the arguments, starts processing, reads a step count, polls for progress as an
 * integer, can cancel, and finally closes the client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace serial_analyzer_client_example
{
    class serial_analyzer_client_example
    {
        private const string HOST = "localhost";
        private const int PORT = 49999;

        private const string SERIAL_ANALYZER = "SERIAL_ANALYZER";
        private const string PROCESS_ARGS = "PROCESS_ARGS";
        private const string START_PROCESS = "START_PROCESS";
        private const string GET_NUM_STEPS = "GET_NUM_STEPS";
        private const string REQUEST_INFO = "REQUEST_INFO";
        private const string CANCEL_PROCESS = "CANCEL_PROCESS";

        private static TcpClient client;
        private static Stream stream;

        private static ASCIIEncoding ascii_encoding = new ASCIIEncoding();

        /// <summary>
        /// A single Read returns at most 1024 bytes, and the reply is just what that one read
        /// delivered. It is decoded as UTF-8 even though commands are encoded as ASCII.
        /// </summary>
        private static string Send(String arg)
        {
            Console.WriteLine("Sending " + arg);
            byte[] msg = ascii_encoding.GetBytes(arg);
            stream.Write(msg, 0, msg.Length);
            Byte[] data = new Byte[1024];
            Int32 bytes = stream.Read(data, 0, 1024);
            String response = System.Text.Encoding.UTF8.GetString(data, 0, bytes);
            Console.WriteLine(response);
            return response;
        }

        /// <summary>
        /// Must be called before any other command, because it sets the static client and stream
        /// that Send writes to.
        /// </summary>
        private static void connectSerialAnalyzer()
        {
            client = new TcpClient();
            client.Connect(HOST, PORT);
            stream = client.GetStream();
            Send(SERIAL_ANALYZER);
        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException if the GET_NUM_STEPS reply is not a plain
        /// integer.
        /// </summary>
        private static int startSerialAnalyzer(ref List<String> args)
        {
            Send(PROCESS_ARGS);
            foreach (String s in args)
            {
                Send(s);
            }
            Send(START_PROCESS);
            return Convert.ToInt32(Send(GET_NUM_STEPS));
        }

        private static void cancelSerialAnalyzer()
        {
            Send(CANCEL_PROCESS);
        }

        private static int getSerialAnalyzerInfo()
        {
            return Convert.ToInt32(Send(REQUEST_INFO));
        }

        private static void disconnectSerialAnalyzer()
        {
            client.Close();
        }

        static void Main(string[] args)
        {
            connectSerialAnalyzer();

            List<String> analysis_args = new List<String>();
            analysis_args.Add("F:/Guinier/Data/20161006/OA01/Backsub");
            analysis_args.Add("F:/Guinier/Data/20161006/OA01/spectra");
            analysis_args.Add("F:/Guinier/autorg/autorg_kek-0_6_3-x64/test/temp");

            int num_steps = startSerialAnalyzer(ref analysis_args);
            
            // check process 3 times
            for (int i = 0; i < 3; ++i)
            {
                Console.WriteLine(getSerialAnalyzerInfo());
            }

            cancelSerialAnalyzer();

            // Starts a second run with the same argument list after the cancel, then polls once
            // per reported step.
            num_steps = startSerialAnalyzer(ref analysis_args);
            for (int i = 0; i < num_steps; ++i)
            {
                Console.WriteLine(getSerialAnalyzerInfo());
            }

            disconnectSerialAnalyzer();
        }
    }
}
