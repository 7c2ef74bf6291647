namespace Jaldanex.Guide.Module
{
    /// <summary>
    /// Base of every module: registers itself with the lifecycle manager, so it is called in each phase.
    /// </summary>
    public abstract class GuideModule : IApplicationLifecycleListener
    {
        protected GuideModule(IApplicationLifecycleManager lifecycleManager)
        {
            lifecycleManager.AddLifecycleListener(this);
        }

        public virtual void StartingUp(string[] args)
        {
        }

        public virtual void StartUpComplete()
        {
        }

        public virtual void ShuttingDown()
        {
        }

        public virtual void ShutDownComplete()
        {
        }
    }
}
