// Stand-in for the Java bindings of Xamarin.Android that the app calls: Java.Lang, Java.Util, and
// Java.Net's HttpURLConnection, which goes over HttpWebRequest (and so through http_proxy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>
        /// Does nothing here; Xamarin releases the Java peer's handle.
        /// </summary>
        public virtual void Dispose() { }
    }

    public interface ICharSequence { }

    public sealed class String : Object, ICharSequence
    {
        /// <summary>
        /// The value is dropped here, unlike Xamarin's Java.Lang.String, whose ToString gives it
        /// back.
        /// </summary>
        public String(string value) { }
    }

    public interface IRunnable { void Run(); }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() { action(); }
    }
}

namespace Java.Util
{
    public class TreeSet : Java.Lang.Object
    {
        readonly SortedSet<object> items = new SortedSet<object>();
        public bool Add(object o) { return items.Add(o); }
        public bool Contains(object o) { return items.Contains(o); }
    }

    public class UUID : Java.Lang.Object
    {
        readonly long most, least;
        public UUID(long mostSigBits, long leastSigBits) { most = mostSigBits; least = leastSigBits; }
        public override string ToString() { return (most.ToString("x16") + least.ToString("x16")).Insert(20, "-").Insert(16, "-").Insert(12, "-").Insert(8, "-"); }
    }
}

namespace Java.Net
{
    public enum HttpStatus { Ok = 200 }

    public class URL : Java.Lang.Object
    {
        readonly string spec;
        public URL(string spec) { this.spec = spec; }
        public HttpURLConnection OpenConnection() { return new HttpURLConnection((HttpWebRequest)WebRequest.Create(spec)); }
    }

    /// <summary>Sends its request when the response code is first read.</summary>
    public class HttpURLConnection : Java.Lang.Object
    {
        readonly HttpWebRequest request;
        Stream output;
        HttpWebResponse response;

        internal HttpURLConnection(HttpWebRequest request) { this.request = request; }

        /// <summary>
        /// Both flags are only stored. Java refuses an output stream unless DoOutput is set, but
        /// OutputStream here opens whatever its value.
        /// </summary>
        public bool DoOutput { get; set; }
        public bool UseCaches { get; set; }
        public string RequestMethod { get { return request.Method; } set { request.Method = value; } }
        public void SetFixedLengthStreamingMode(int contentLength) { request.ContentLength = contentLength; }

        public void SetRequestProperty(string key, string value)
        {
            if (string.Equals(key, "Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = value;
            else request.Headers[key] = value;
        }

        public Stream OutputStream { get { return output ?? (output = request.GetRequestStream()); } }

        public HttpStatus ResponseCode { get { return (HttpStatus)(int)Response.StatusCode; } }
        public string ResponseMessage { get { return Response.StatusDescription; } }

        HttpWebResponse Response
        {
            get
            {
                if (response != null) return response;
                if (output != null) output.Close();
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
                return response;
            }
        }

        public void Disconnect()
        {
            if (output != null) output.Close();
            if (response != null) response.Close();
        }
    }
}
