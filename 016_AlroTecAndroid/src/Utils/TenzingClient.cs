/*
 * Provides, through a lazily created shared instance, a TenzingSwaggerChimeraClient and the
 * User-Agent text for its requests. Each GetTenzingSwaggerClient call builds a new DryIoc
 * container, registers the HTTP provider, resolves it and wraps it in a new client with a
 * 100-second timeout.
 */
using Chimera.Common;

using IXVEVO.Capture.SmartTasks;
using IXVEVO.HttpProvider;
using IXVEVO.HttpProvider.Abstractions;

using System;

using DryIoc;

using Android.App;
using Android.OS;
using Android.Content.PM;
using IXVEVO.LogHelper;

namespace AlroTec.Android.Utils
{
    class TenzingClient : ITenzingClient
    {
        static TenzingClient thisObj;

        TenzingClient() { }

        public static TenzingClient GetTenzingClientInstance()
        {
            if (thisObj == null)
            {
                thisObj = new TenzingClient();
            }

            return thisObj;
        }
        #region TENZING

        public TenzingSwaggerChimeraClient GetTenzingSwaggerClient()
        {
            IContainer container = new Container();
            // DryIoc rejects a disposable type registered as transient unless this setup allows
            // it.
            container.Register<IHttpProvider, HPHttpProvider>(setup: Setup.With(allowDisposableTransient: true));

            return new TenzingSwaggerChimeraClient(container.Resolve<IHttpProvider>()) { Timeout = TimeSpan.FromSeconds(100) };

        }


        public string GetUserAgentString()
        {
            try
            {
                // Joins a fixed prefix, the Android release, the package version name, and then
                // the maker and model. Any failure falls back to the default string, which leaves
                // out the release and the device.
                return "version/1.0.0 Android/" + global::Android.OS.Build.VERSION.Release
                + " HP JAC/" + getPackageVersion() + " " + getDeviceBrand();
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
                return GetDefaultUserAgentString();
            }
        }

        public string GetDefaultUserAgentString()
        {
            return
                "version/1.0.0 Android HP JAC/" + getPackageVersion();
        }

        private string getPackageVersion()
        {
            // Stays empty if the package lookup throws, so the version part of the user agent is
            // then blank.
            string result = string.Empty;
            try
            {
                result = global::Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(global::Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionName;
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
            return result;
        }

        private string getDeviceBrand()
        {
            try
            {
                // Puts a space before each "(" and after each ")", then trims: maker "Maker" and
                // model "X1(2)y" give "Maker X1 (2) y".
                return (Build.Manufacturer + " " + Build.Model)
                .Replace("(", " (")
                .Replace("  (", " (")
                .Replace(")", ") ")
                .Replace(")  ", ") ")
                .Trim();
            }
            catch (Exception e)
            {
                Logging.WriteException(e);
            }
            return string.Empty;
        }
        #endregion

    }
}
