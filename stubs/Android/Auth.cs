// Stand-in for Xamarin.Auth: a sign-in whose UI (an activity the app starts) completes at once with
// the device's user, named by the DEVICE_USER environment variable (default "tester"); the user's
// name is the account's token, so the sign-in services (played by the server) know who asks.
// AccountStore keeps accounts in a file in the Personal folder; requests go over HttpWebRequest
// (and so through http_proxy).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Auth
{
    public class Account
    {
        public string Username { get; private set; }
        public Dictionary<string, string> Properties { get; private set; }

        internal Account(string username, Dictionary<string, string> properties) { Username = username; Properties = properties; }
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public Account Account { get; private set; }
        public bool IsAuthenticated { get { return Account != null; } }
        internal AuthenticatorCompletedEventArgs(Account account) { Account = account; }
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public string Message { get; }
    }

    public abstract class Authenticator
    {
        public bool AllowCancel { get; set; }
        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        /// <summary>
        /// Nothing here ever raises Error, and AuthenticatorErrorEventArgs.Message is always null.
        /// </summary>
        public event EventHandler<AuthenticatorErrorEventArgs> Error;
        internal abstract string TokenName { get; }

        public Intent GetUI(Context context)
        {
            WebAuthenticatorActivity.Pending = this;
            return new Intent(context, typeof(WebAuthenticatorActivity));
        }

        internal void SignIn()
        {
            var user = Environment.GetEnvironmentVariable("DEVICE_USER") ?? "tester";
            var account = new Account(user, new Dictionary<string, string> { { TokenName, user } });
            if (Completed != null) Completed(this, new AuthenticatorCompletedEventArgs(account));
        }
    }

    public class OAuth2Authenticator : Authenticator
    {
        /// <summary>
        /// Every constructor argument is ignored. The real authenticator shows the authorize URL in
        /// a web view and reads the token from the redirect.
        /// </summary>
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl) { }
        internal override string TokenName { get { return "access_token"; } }
    }

    public class OAuth1Authenticator : Authenticator
    {
        public OAuth1Authenticator(string consumerKey, string consumerSecret, Uri requestTokenUrl, Uri authorizeUrl, Uri accessTokenUrl, Uri callbackUrl) { }
        internal override string TokenName { get { return "oauth_token"; } }
    }

    /// <summary>The sign-in screen: it signs the device's user in as soon as it is created.</summary>
    public class WebAuthenticatorActivity : Activity
    {
        internal static Authenticator Pending;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var authenticator = Pending;
            Pending = null;
            Finish();
            authenticator.SignIn();
        }
    }

    /// <summary>One account a line: service, then the url-encoded user name and properties.</summary>
    public class AccountStore
    {
        /// <summary>
        /// Accounts are kept as plain tab-separated text, whereas Xamarin.Auth on Android keeps
        /// them in an encrypted key store.
        /// </summary>
        static string FilePath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "accounts"); } }

        public static AccountStore Create(Context context) { return new AccountStore(); }

        IEnumerable<string[]> Lines()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')) : new string[0][];
        }

        public IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            return Lines().Where(f => f[0] == serviceId).Select(f => new Account(Uri.UnescapeDataString(f[1]),
                f.Skip(2).Select(p => p.Split('=')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1])))).ToList();
        }

        public void Save(Account account, string serviceId)
        {
            Delete(account, serviceId);
            File.AppendAllLines(FilePath, new[] { string.Join("\t", new[] { serviceId, Uri.EscapeDataString(account.Username) }
                .Concat(account.Properties.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)))) });
        }

        public void Delete(Account account, string serviceId)
        {
            File.WriteAllLines(FilePath, Lines().Where(f => f[0] != serviceId || Uri.UnescapeDataString(f[1]) != account.Username)
                .Select(f => string.Join("\t", f)).ToList());
        }
    }

    public class Response
    {
        readonly string text;
        internal Response(string text) { this.text = text; }
        public string GetResponseText() { return text; }
    }

    /// <summary>Sends the account's token as a query parameter; runs on a pool thread, counted in
    /// Looper.Pending.</summary>
    public class Request
    {
        readonly string method, tokenName;
        readonly Uri url;
        readonly Account account;

        internal Request(string method, Uri url, Account account, string tokenName)
        {
            this.method = method; this.url = url; this.account = account; this.tokenName = tokenName;
        }

        public Task<Response> GetResponseAsync()
        {
            var done = new TaskCompletionSource<Response>();
            var address = url.AbsoluteUri + (url.Query == "" ? "?" : "&") + tokenName + "=" + Uri.EscapeDataString(account.Properties[tokenName]);
            Interlocked.Increment(ref Looper.Pending);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    var request = WebRequest.Create(address);
                    request.Method = method;
                    using (var response = request.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        done.SetResult(new Response(reader.ReadToEnd()));
                }
                catch (Exception e) { done.SetException(e); }
                finally { Interlocked.Decrement(ref Looper.Pending); }
            });
            return done.Task;
        }
    }

    public class OAuth2Request : Request
    {
        /// <summary>
        /// The parameters are dropped, and the token travels only as a query parameter.
        /// </summary>
        public OAuth2Request(string method, Uri url, IDictionary<string, string> parameters, Account account)
            : base(method, url, account, "access_token") { }
    }

    public class OAuth1Request : Request
    {
        /// <summary>
        /// Nothing is signed here and the header flag is ignored. The real OAuth1Request signs each
        /// request with the consumer secret.
        /// </summary>
        public OAuth1Request(string method, Uri url, IDictionary<string, string> parameters, Account account, bool isUsingHeaderForParameters)
            : base(method, url, account, "oauth_token") { }
    }
}
