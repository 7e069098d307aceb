// Stand-in for Plugin.FacebookClient: no registry here serves it and no Facebook sign-in is
// reachable, so this signs in the account that FACEBOOK_ACCOUNT names, as field=value pairs
// separated by ';' (id=7;email=ali@example.com;first_name=Ali). Only what MainPage calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.FacebookClient.Abstractions;

namespace Plugin.FacebookClient
{
    public class CrossFacebookClient
    {
        public static CrossFacebookClient Current { get; } = new CrossFacebookClient();

        public string Account { get; set; } = Environment.GetEnvironmentVariable("FACEBOOK_ACCOUNT");

        public bool IsLoggedIn { get; private set; }

        public void Logout()
        {
            IsLoggedIn = false;
        }

        /// <summary>
        /// Opens no Facebook sign-in as the plugin does; the account string alone decides, and a
        /// permission counts as granted when a field of that name exists.
        /// </summary>
        public Task<FacebookResponse<bool>> LoginAsync(string[] permissions)
        {
            var fields = new Dictionary<string, string>();
            string error = Read(fields);
            string declined = permissions.FirstOrDefault(p => !fields.ContainsKey(p));
            var status = FacebookActionStatus.Completed;
            if (string.IsNullOrEmpty(Account))
                status = FacebookActionStatus.Canceled;
            else if (error != null)
                status = FacebookActionStatus.Error;
            else if (declined != null)
            {
                status = FacebookActionStatus.Unauthorized;
                error = "Permission declined: " + declined;
            }
            IsLoggedIn = status == FacebookActionStatus.Completed;
            return Task.FromResult(new FacebookResponse<bool>(status, IsLoggedIn, error));
        }

        /// <summary>
        /// Ignores permissions and whether anyone is signed in, and always reports Completed, where
        /// the plugin queries Facebook.
        /// </summary>
        public Task<FacebookResponse<string>> RequestUserDataAsync(string[] fields, string[] permissions)
        {
            var account = new Dictionary<string, string>();
            Read(account);
            var pairs = fields.Where(account.ContainsKey)
                .Select(f => "\"" + f + "\":\"" + account[f].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"");
            return Task.FromResult(new FacebookResponse<string>(FacebookActionStatus.Completed, "{" + string.Join(",", pairs) + "}", null));
        }

        // Fills the account's fields; gives the first part that isn't field=value, if any.
        private string Read(Dictionary<string, string> fields)
        {
            foreach (string part in (Account ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                if (equals < 1)
                    return "Not a field=value pair: " + part;
                fields[part.Substring(0, equals)] = part.Substring(equals + 1);
            }
            return null;
        }
    }
}
