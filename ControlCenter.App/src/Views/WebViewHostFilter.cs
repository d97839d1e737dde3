using System;
using System.Linq;

namespace ControlCenter.App.Views;

/// <summary>
/// Decides whether the in-app WebView2 may navigate to / load a given URL. Only http(s) URLs whose
/// host is one of the allowed hosts, or a subdomain of one, are allowed.
/// </summary>
public static class WebViewHostFilter
{
    public static bool IsAllowed(string[] allowedHosts, string uriString)
    {
        if (!Uri.TryCreate(uriString, UriKind.Absolute, out var uri))
        {
            return false;
        }

        // Only http and https pass, so file:, data: and other schemes are refused.
        if (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
        {
            return false;
        }

        // The leading dot makes "a.example.com" match "example.com" while "notexample.com" does
        // not. An empty host list allows nothing.
        return allowedHosts.Any(allowed =>
            uri.Host.Equals(allowed, StringComparison.OrdinalIgnoreCase)
            || uri.Host.EndsWith("." + allowed, StringComparison.OrdinalIgnoreCase));
    }
}
