using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Welvolor.Notification;

/// <summary>
/// Checks that an SMTP server answers by reading its 220 greeting and the 250 reply to HELO. It
/// takes only the first resolved address of the host.
/// </summary>
public static class SmtpHelper
{
    // How long a reply is awaited: the two minutes MailKit's SmtpClient, which sends the mail, waits.
    private const int ResponseTimeoutMs = 120000;

    public static bool TestConnection(string host, int port)
    {
        IPEndPoint endPoint = new IPEndPoint(Dns.GetHostAddresses(host)[0], port);
        using (Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
        {
            socket.Connect(endPoint);

            if (!CheckResponse(socket, 220))
                return false;

            // Send HELO and verify response.
            SendData(socket, $"HELO {Dns.GetHostName()}\r\n");

            if (!CheckResponse(socket, 250))
                return false;

            return true;
        }
    }

    private static void SendData(Socket socket, string data)
    {
        byte[] dataArray = Encoding.ASCII.GetBytes(data);
        socket.Send(dataArray, 0, dataArray.Length, SocketFlags.None);
    }

    private static bool CheckResponse(Socket socket, int expectedCode)
    {
        // Waits up to ResponseTimeoutMs for data; a server that stays silent, or closes the
        // connection without a reply, fails the check.
        if (!socket.Poll(ResponseTimeoutMs * 1000, SelectMode.SelectRead) || socket.Available == 0)
            return false;

        byte[] responseArray = new byte[1024];
        // Reads at most what is already buffered into a 1024-byte array. Only the first three
        // characters are parsed, as the reply code: "220 ready" gives 220.
        socket.Receive(responseArray, 0, socket.Available, SocketFlags.None);

        var responseData = Encoding.ASCII.GetString(responseArray);

        int responseCode = Convert.ToInt32(responseData.Substring(0, 3));

        if (responseCode == expectedCode)
            return true;

        return false;
    }
}
