using System.Threading;

namespace GrassKostyl
{
    /// <summary>
    /// Runs ThreadFunction on a background thread of its own. IsDone is read from the main thread
    /// while the worker writes it, hence the lock.
    /// </summary>
    public abstract class ThreadedJob
    {
        private bool isDone = true;
        private object handle = new object();

        public bool IsDone
        {
            get
            {
                lock (handle)
                {
                    return isDone;
                }
            }
            set
            {
                lock (handle)
                {
                    isDone = value;
                }
            }
        }

        /// <summary>
        /// IsDone stays false from here until ThreadFunction has returned.
        /// </summary>
        public void Start()
        {
            IsDone = false;
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        protected abstract void ThreadFunction();

        private void Run()
        {
            ThreadFunction();
            IsDone = true;
        }
    }
}
