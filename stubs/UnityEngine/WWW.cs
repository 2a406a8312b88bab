// Part of the plain Unity engine stand-in: not Unity, only what the scripts call.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;
// A real HTTP GET; a coroutine that yields it waits until it is done.
public class WWW : IDisposable {
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    readonly CancellationTokenSource cancel = new CancellationTokenSource();
    readonly Task task;
    volatile string body = "", err;

    public WWW(string url) {
        this.url = url;
        task = Get(url);
    }

    async Task Get(string url) {
        try {
            body = await client.GetStringAsync(url, cancel.Token).ConfigureAwait(false);
        } catch (Exception e) {
            err = e.Message;
        }
    }

    public string url { get; }
    public bool isDone => task.IsCompleted;
    public string text => isDone ? body : "";
    public string error => isDone ? err : null;
    public void Dispose() { cancel.Cancel(); }
}
