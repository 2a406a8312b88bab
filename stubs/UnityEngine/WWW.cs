// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine;
// A real HTTP GET; a coroutine that yields it waits until it is done. A failed request leaves the text empty.
public class WWW {
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    readonly Task task;
    volatile string body = "";

    public WWW(string url) {
        task = Get(url);
    }

    async Task Get(string url) {
        try {
            body = await client.GetStringAsync(url).ConfigureAwait(false);
        } catch (Exception) {
        }
    }

    public bool isDone => task.IsCompleted;
    public string text => isDone ? body : "";
}
