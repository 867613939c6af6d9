using System.ComponentModel;

namespace Zalviria.Win.Core.Workers
{
    /// <summary>
    /// A background worker that carries its own argument and can be cancelled.
    /// </summary>
    public abstract class BackgroundProcess : BackgroundWorker
    {
        protected BackgroundProcess()
        {
            this.WorkerSupportsCancellation = true;
        }

        public object Argument { get; set; }

        public abstract void Execute();

        public abstract void Cancel();
    }
}
