// Stand-in for Microsoft.VisualStudio.Tools.Applications.Runtime (the VSTO runtime's contracts):
// what a host implements to start a customization, and what the customization implements.
using System;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    public interface IStartup
    {
        void Initialize();
        void FinishInitialization();
        void InitializeDataBindings();
        void OnShutdown();
    }

    public interface IRuntimeServiceProvider
    {
        object GetService(Type serviceType);
    }

    public interface IHostItemProvider
    {
        void GetHostObject(string primaryType, string primaryCookie, out object hostObject);
    }

    public interface ICachedDataProvider
    {
        bool IsCacheInitialized { get; }
        void FillCachedData(object hostItem);
        void StartCaching(object hostItem, string memberName);
        void StopCaching(object hostItem, string memberName);
        bool IsCached(object hostItem, string memberName);
        bool NeedsFill(object hostItem, string memberName);
    }

    /// <summary>
    /// Marks the class a host creates to start the customization.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        private readonly int index;

        public StartupObjectAttribute(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get { return index; }
        }
    }
}
