using System.IO;
using System.Net;
using System.Text;

namespace Reg_Tuner.Register.DbManager
{
    /// <summary>
    /// One request to the server: the form data goes as a form-encoded POST body. Errors are
    /// thrown to DBManager, whose catch blocks handle them.
    /// </summary>
    class MyWebRequest
    {
        private WebRequest request;
        private string data;

        public MyWebRequest(string url, string method, string data)
        {
            request = WebRequest.Create(url);
            request.Method = method;
            this.data = data;
        }

        /// <summary>
        /// Sends the request and returns the response body.
        /// </summary>
        public string GetResponse()
        {
            byte[] body = Encoding.UTF8.GetBytes(data);
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
                stream.Write(body, 0, body.Length);
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }
}
