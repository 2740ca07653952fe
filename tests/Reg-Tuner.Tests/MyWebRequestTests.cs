using Reg_Tuner.Register.DbManager;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Reg_Tuner.Tests
{
    /// <summary>
    /// The requests to the licence and update server, against a listener on 127.0.0.1 that
    /// answers one request.
    /// </summary>
    public class MyWebRequestTests
    {
        string method, contentType, body;

        private string serve(int status, string answer, Func<string, MyWebRequest> request)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(address);
                listener.Start();
                Task server = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    method = context.Request.HttpMethod;
                    contentType = context.Request.ContentType;
                    body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                });
                try
                {
                    return request(address + "process/process.php").GetResponse();
                }
                finally
                {
                    server.Wait(5000);
                }
            }
        }

        [Fact]
        public void PostsTheFormDataAsSentAndReturnsTheBody()
        {
            string response = serve(200, "{\"tollfree\":\"1-800\",\"email\":\"help@example.org\"}",
                url => new MyWebRequest(url, "POST", "u=user&p=pass&type=tollfree&softId=2"));

            Assert.Equal("POST", method);
            Assert.Equal("application/x-www-form-urlencoded", contentType);
            Assert.Equal("u=user&p=pass&type=tollfree&softId=2", body);
            Assert.Equal("{\"tollfree\":\"1-800\",\"email\":\"help@example.org\"}", response);
        }

        [Fact]
        public void AServerErrorIsThrownToTheCaller()
        {
            Assert.Throws<WebException>(() => serve(500, "", url => new MyWebRequest(url, "POST", "type=getUpdate")));
        }
    }
}
