using System;

namespace Singleton
{
    /// <summary>
    /// One instance of T, created at first use.
    /// </summary>
    public static class NormalSingleton<T> where T : new()
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => new T());

        public static T Instance => instance.Value;
    }
}
