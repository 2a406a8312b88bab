// Stand-in for the time web service that Signup.ntpUrl names. A small HTTP server on 127.0.0.1
// that answers every request, direct or sent to it as a proxy, with "0=" and the current time in
// milliseconds since 1970, the form that Signup.GetDate reads.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeServer {
    public static TcpListener Start(int port) {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread t = new Thread(() => {
            while (true) {
                TcpClient client;
                try {
                    client = listener.AcceptTcpClient();
                } catch (Exception) {
                    return;
                }
                Answer(client);
            }
        });
        t.IsBackground = true;
        t.Start();
        return listener;
    }

    static void Answer(TcpClient client) {
        using (client) {
            try {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine())) {
                }
                string body = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                stream.Write(answer, 0, answer.Length);
            } catch (IOException) {
            }
        }
    }

    static void Main(string[] args) {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8125;
        Start(port);
        Console.WriteLine("time server on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
    }
}
