/*
 * Wraps a Java object supplied at construction and forwards ad load and destroy requests to it by
 * Java method name.
 */
using UnityEngine;

namespace EvvoRia.Union
{
    public sealed class AdLoader
    {
        private readonly AndroidJavaObject adLoader;

        internal AdLoader(AndroidJavaObject adLoader)
        {
            this.adLoader = adLoader;
        }

        public void loadAd()
        {
            adLoader.Call("loadAd");
        }

        public void destroy()
        {
            // Calls the Java object's own destroy method; the C# wrapper itself keeps its
            // reference afterwards.
            adLoader.Call("destroy");
        }
    }
}
