// Stands in for BlazorPro.BlazorSize's IResizeListener, ResizeListener, BrowserWindowSize and AddResizeListener: the
// first OnResized subscriber starts a window resize listener in the browser, which reports the size now and after
// every resize.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace BlazorPro.BlazorSize
{
    public class BrowserWindowSize
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public interface IResizeListener
    {
        event EventHandler<BrowserWindowSize> OnResized;
    }

    public class ResizeListener : IResizeListener, IAsyncDisposable
    {
        private readonly IJSRuntime jsRuntime;
        private DotNetObjectReference<ResizeListener> reference;
        private IJSObjectReference module;
        private EventHandler<BrowserWindowSize> onResized;

        public ResizeListener(IJSRuntime jsRuntime)
        {
            this.jsRuntime = jsRuntime;
        }

        public event EventHandler<BrowserWindowSize> OnResized
        {
            add
            {
                bool first = onResized == null;
                onResized += value;
                if (first)
                {
                    _ = StartAsync();
                }
            }

            // Removing the last subscriber leaves the browser resize listener running in this
            // stub, whereas BlazorSize's ResizeListener cancels the listener once no handler is
            // left.
            remove
            {
                onResized -= value;
            }
        }

        private async Task StartAsync()
        {
            reference = reference ?? DotNetObjectReference.Create(this);
            module = module ?? await jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/BlazorPro.BlazorSize/blazorSizeResizeListener.js");
            await module.InvokeVoidAsync("listenForResize", reference);
        }

        [JSInvokable]
        public void RaiseOnResized(BrowserWindowSize size)
        {
            onResized?.Invoke(this, size);
        }

        public async ValueTask DisposeAsync()
        {
            reference?.Dispose();
            if (module != null)
            {
                try
                {
                    await module.DisposeAsync();
                }
                catch (JSDisconnectedException)
                {
                }
            }
        }
    }

    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddResizeListener(this IServiceCollection services)
        {
            return services.AddScoped<IResizeListener, ResizeListener>();
        }
    }
}
