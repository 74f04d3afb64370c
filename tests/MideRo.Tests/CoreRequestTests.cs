/*
 * Tests the request core against a local HTTP listener. Each test builds a CoreServer whose answer
 * delegate sets status, headers and body per request. It then queues EntityRequest or DataRequest
 * objects on the shared RequestManager.Instance and pumps Looper.MainLooper until the finished
 * handlers have run. The server's Log records what actually reached the wire, so caching, shared
 * fetches and cancellation are checked by comparing it with the handler calls. The manager, its
 * cache and the main looper are shared between tests, so each server gets unique paths and the
 * class runs in one xUnit collection.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Android.OS;
using Dorronex.Core;
using Xunit;

namespace MideRo.Tests
{
    /// <summary>A web server on 127.0.0.1 on a free port. Answer gives a request's body (null: none);
    /// Log keeps each request's path and query and its If-None-Match header.</summary>
    sealed class CoreServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Called on the serving thread once per request before anything is written, so it can
        /// still set the status code and headers; its return value is the body, and null sends an
        /// empty body.
        /// </summary>
        readonly Func<HttpListenerRequest, HttpListenerResponse, string> answer;
        readonly string root;
        /// <summary>
        /// Written by the serving thread under a lock on itself; tests read it through Requests,
        /// which copies it under the same lock.
        /// </summary>
        public readonly List<string> Log = new List<string>();

        public CoreServer(Func<HttpListenerRequest, HttpListenerResponse, string> answer)
        {
            this.answer = answer;
            // Binding to port 0 makes the OS pick a free port; the probe is stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // the cache is keyed by path and query, so every server has paths of its own
            root = "http://127.0.0.1:" + port + "/" + Guid.NewGuid().ToString("N") + "/";
            // A background thread does not keep the test process alive if Dispose is never
            // reached.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public Uri Url(string pathAndQuery) { return new Uri(root + pathAndQuery); }

        public string[] Requests { get { lock (Log) return Log.ToArray(); } }

        void Serve()
        {
            while (true) {
                HttpListenerContext c;
                // Closing the listener in Dispose makes GetContext throw, which ends this loop and
                // the thread.
                try { c = listener.GetContext(); } catch (Exception) { return; }
                // PathAndQuery starts with "/", the 32-character GUID and "/", which is 34
                // characters, so the log keeps only the test's own part, e.g. "data?q=second",
                // plus the If-None-Match value or nothing after the space.
                lock (Log) Log.Add(c.Request.Url.PathAndQuery.Substring(34) + " " + c.Request.Headers["If-None-Match"]);
                var body = answer(c.Request, c.Response);
                if (body != null) {
                    // Bodies are written with single quotes in C# strings and become JSON with
                    // double quotes here, e.g. Teams is sent as [{"Identifier":1,"Name":"A1"}].
                    var bytes = Encoding.UTF8.GetBytes(body.Replace('\'', '"'));
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                // Closing the response completes it even when no body was written, as with the 304
                // answer.
                c.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }

    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which keeps the shared
    /// RequestManager and main looper to one test at a time.
    /// </summary>
    [Collection("MainLooper")]
    public class CoreRequestTests
    {
        const string Teams = "[{'Identifier':1,'Name':'A1'}]";

        /// <summary>
        /// Pumps the main looper one message at a time with a 50 ms wait, for at most 10 seconds,
        /// and fails the test if the condition is still false then.
        /// </summary>
        internal static void RunLoopUntil(Func<bool> done)
        {
            var end = DateTime.UtcNow.AddSeconds(10);
            while (!done() && DateTime.UtcNow < end)
                Looper.MainLooper.RunOne(50);
            Assert.True(done(), "the handler did not run on the main loop");
            // the core forgets a finished URL on its own thread just after posting the answer
            Thread.Sleep(100);
        }

        /// <summary>
        /// Queues one entity request and returns its finished arguments, which may carry an
        /// Exception instead of an Entity.
        /// </summary>
        static RequestFinishedEventArgs<T> Fetch<T>(Uri url) where T : EntityBase
        {
            RequestFinishedEventArgs<T> args = null;
            var request = new EntityRequest<T>(url);
            request.RequestFinishedEventHandler += (sender, e) => args = e;
            RequestManager.Instance.AddRequest(request);
            RunLoopUntil(() => args != null);
            return args;
        }

        /// <summary>
        /// Like Fetch for raw data, but it also asserts that there was no error and decodes the
        /// stream as UTF-8.
        /// </summary>
        static string FetchData(Uri url)
        {
            RequestFinishedEventArgs args = null;
            var request = new DataRequest(url);
            request.RequestFinishedEventHandler += (sender, e) => args = e;
            RequestManager.Instance.AddRequest(request);
            RunLoopUntil(() => args != null);
            Assert.Null(args.Exception);
            return Encoding.UTF8.GetString(args.Stream.ToArray());
        }

        [Fact]
        public void EntityArrivesOnTheMainLoop()
        {
            using (var server = new CoreServer((q, r) => Teams)) {
                int thread = 0;
                RequestFinishedEventArgs<TeamsEntity> args = null;
                var request = new EntityRequest<TeamsEntity>(server.Url("teams"));
                request.RequestFinishedEventHandler += (sender, e) => { args = e; thread = Thread.CurrentThread.ManagedThreadId; };
                RequestManager.Instance.AddRequest(request);

                RunLoopUntil(() => args != null);
                // The handler records its thread, and this thread is the one pumping the main
                // looper, so an equal id shows the answer was posted to the main loop and not
                // raised on the fetching thread.
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
                Assert.Null(args.Exception);
                Assert.Equal("A1", args.Entity.Teams[0].Name);
            }
        }

        [Fact]
        public void CachedETagAnsweredByNotModifiedGivesTheCachedBody()
        {
            // The first request gets ETag "v1" and a body; a request that sends If-None-Match "v1"
            // gets 304 with no body at all.
            using (var server = new CoreServer((q, r) => {
                if (q.Headers["If-None-Match"] == "\"v1\"") {
                    r.StatusCode = 304;
                    return null;
                }
                r.Headers["ETag"] = "\"v1\"";
                return q.QueryString["q"] ?? "first";
            })) {
                var url = server.Url("data");
                Assert.Equal("first", FetchData(url));
                // The second fetch is answered 304 with an empty body, so "first" can only come
                // from the core's cached copy.
                Assert.Equal("first", FetchData(url));
                // another query of the same path is another resource, with a cache entry of its own
                Assert.Equal("second", FetchData(server.Url("data?q=second")));
                // The first entry has no If-None-Match because nothing was cached yet, the second
                // sends the cached ETag, and the new query sends none.
                Assert.Equal(new[] { "data ", "data \"v1\"", "data?q=second " }, server.Requests);
            }
        }

        [Fact]
        public void FailedRequestHandsItsExceptionToTheHandler()
        {
            using (var server = new CoreServer((q, r) => {
                // Only "gone" fails with 500; "bad" gets status 200 with a body that is not JSON.
                if (q.Url.AbsolutePath.EndsWith("gone"))
                    r.StatusCode = 500;
                return "not json";
            })) {
                var failed = Fetch<TeamsEntity>(server.Url("gone"));
                // A 500 status shows up as a WebException with ProtocolError status, not as an
                // entity.
                Assert.Equal(WebExceptionStatus.ProtocolError, Assert.IsType<WebException>(failed.Exception).Status);
                Assert.Null(failed.Entity);

                // a body the entity cannot read
                var unread = Fetch<TeamsEntity>(server.Url("bad"));
                Assert.NotNull(unread.Exception);
                Assert.Null(unread.Entity);
            }
        }

        [Fact]
        public void TwoRequestsForOneUrlMakeOneFetch()
        {
            // The 300 ms delay keeps the first fetch in flight while the second request for the
            // same URL is added.
            using (var server = new CoreServer((q, r) => { Thread.Sleep(300); return Teams; })) {
                var url = server.Url("shared");
                var got = new List<RequestFinishedEventArgs<TeamsEntity>>();
                var entity = new EntityRequest<TeamsEntity>(url);
                var again = new EntityRequest<TeamsEntity>(url);
                entity.RequestFinishedEventHandler += (sender, e) => got.Add(e);
                again.RequestFinishedEventHandler += (sender, e) => got.Add(e);
                RequestManager.Instance.AddRequest(entity);
                RequestManager.Instance.AddRequest(again);

                RunLoopUntil(() => got.Count == 2);
                // Pumping for another 100 ms shows that no third callback follows.
                Looper.MainLooper.RunFor(100);
                Assert.Equal(2, got.Count);
                foreach (var e in got) {
                    Assert.Null(e.Exception);
                    Assert.Equal("A1", e.Entity.Teams[0].Name);
                }
                // Both handlers got the entity, but the server saw a single request.
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public void CancelledRequestsAreNotAnswered()
        {
            using (var server = new CoreServer((q, r) => { Thread.Sleep(200); return Teams; })) {
                var answered = new List<string>();
                var cancelled = new EntityRequest<TeamsEntity>(server.Url("one"));
                var kept = new EntityRequest<TeamsEntity>(server.Url("one"));
                var data = new DataRequest(server.Url("two"));
                cancelled.RequestFinishedEventHandler += (sender, e) => answered.Add("cancelled");
                kept.RequestFinishedEventHandler += (sender, e) => answered.Add("kept");
                data.RequestFinishedEventHandler += (sender, e) => answered.Add("data");
                RequestManager.Instance.AddRequest(cancelled);
                RequestManager.Instance.AddRequest(kept);
                RequestManager.Instance.AddRequest(data);
                // Cancelling one of two requests for URL "one" must still leave the other
                // answered.
                RequestManager.Instance.CancelRequest(cancelled);
                RequestManager.Instance.CancelRequest(data);
                RunLoopUntil(() => answered.Count == 1);
                // 400 ms is longer than the server's 200 ms delay, so a late answer to a cancelled
                // request would have arrived by now.
                Looper.MainLooper.RunFor(400);
                Assert.Equal(new[] { "kept" }, answered);

                var all = new EntityRequest<TeamsEntity>(server.Url("three"));
                all.RequestFinishedEventHandler += (sender, e) => answered.Add("all");
                RequestManager.Instance.AddRequest(all);
                // Cancelled right after being queued, so "three" must never reach its handler
                // within the next 600 ms.
                RequestManager.Instance.CancelAllRequests();
                Looper.MainLooper.RunFor(600);
                Assert.Equal(new[] { "kept" }, answered);
            }
        }

        /// <summary>
        /// Paging delegate that builds each page's URL from its page number and size and counts
        /// starts and finishes.
        /// </summary>
        sealed class Pages : IPagingControllerDelegate<TeamsEntity>
        {
            public CoreServer Server;
            public int Started, Finished;

            public EntityRequest<TeamsEntity> PagingEntityRequest(int page, int numberOfResults)
            {
                return new EntityRequest<TeamsEntity>(Server.Url("page?p=" + page + "&n=" + numberOfResults));
            }
            public void PagingEntityRequestDidStartLoading(EntityRequest<TeamsEntity> request) { Started++; }
            public void PagingEntityRequestDidFinishLoading(EntityRequest<TeamsEntity> request) { Finished++; }
            /// <summary>
            /// A page with an empty Teams array ends paging.
            /// </summary>
            public bool ShouldStopPaging(TeamsEntity entity) { return entity.Teams.Length == 0; }
        }

        [Fact]
        public void PagingAdvancesOnlyOnAnEntityAndStopsWhenTheDelegateSays()
        {
            int page2 = 0;
            using (var server = new CoreServer((q, r) => {
                if (q.QueryString["p"] == "1")
                    return Teams;
                // Only the first request for page 2 gets 500; later ones get 200 with an empty
                // array.
                if (page2++ == 0)
                    r.StatusCode = 500;
                return "[]";
            })) {
                var pages = new Pages { Server = server };
                var paging = new PagingController<TeamsEntity>(pages);

                paging.LoadPage();
                // A second call while page 1 is loading adds no request; the log below holds only
                // one p=1 entry.
                paging.LoadPage();
                Assert.True(paging.IsLoadingPagingRequest);
                RunLoopUntil(() => pages.Finished == 1);
                // Page 1 returned an entity, so the controller moved on to page 2.
                Assert.Equal(2, paging.CurrentPage);

                paging.LoadPage();
                RunLoopUntil(() => pages.Finished == 2);
                // The 500 answer still counts as finished, but without an entity the page stays at
                // 2 and paging is neither loading nor stopped.
                Assert.Equal(2, paging.CurrentPage);
                Assert.False(paging.IsLoadingPagingRequest || paging.DidStopPaging);

                paging.LoadPage();
                RunLoopUntil(() => pages.Finished == 3);
                // The empty array makes ShouldStopPaging true; the page count still moves on to 3.
                Assert.True(paging.DidStopPaging);
                Assert.Equal(3, paging.CurrentPage);

                paging.LoadPage();
                // A call after paging stopped starts nothing, so Started stays at 3: p=1, p=2
                // failing and p=2 empty, all with the page size 10 the controller asked for.
                Assert.Equal(3, pages.Started);
                Assert.Equal(new[] { "page?p=1&n=10 ", "page?p=2&n=10 ", "page?p=2&n=10 " }, server.Requests);
            }
        }
    }
}
