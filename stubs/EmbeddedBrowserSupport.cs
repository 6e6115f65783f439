// Stand-in for the package Microsoft.Identity.Client.Desktop, which no registry here serves: only
// the member this program calls. The sign-in service itself is not rebuilt: interactive sign-in
// goes through the program's own custom web UI (MelmeRioSignInCustomWebUi), so the builder is
// handed on unchanged.
namespace Microsoft.Identity.Client.Desktop
{
    public static class DesktopExtensions
    {
        public static PublicClientApplicationBuilder WithWindowsEmbeddedBrowserSupport(this PublicClientApplicationBuilder builder)
        {
            return builder;
        }
    }
}
