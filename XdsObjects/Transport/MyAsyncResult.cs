using System;
using System.Threading;

namespace XdsObjects.Internal
{
    /// <summary>
    /// An IAsyncResult for the channel operations of the internal transport that complete at once:
    /// the work is done synchronously by the matching End call (or was already done by the Begin call).
    /// </summary>
    public class MyAsyncResult : IAsyncResult
    {
        private readonly object state;
        private ManualResetEvent waitHandle;
        private bool endCalled;

        public MyAsyncResult(AsyncCallback callback, object state)
        {
            this.state = state;
            if (callback != null)
                callback(this);
        }

        public object AsyncState
        {
            get { return state; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                lock (this)
                {
                    if (waitHandle == null)
                        waitHandle = new ManualResetEvent(true);
                    return waitHandle;
                }
            }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        /// <summary>
        /// Ends the operation started with this result
        /// </summary>
        public static void End(IAsyncResult result)
        {
            if (result == null)
                throw new ArgumentNullException("result");

            MyAsyncResult asyncResult = result as MyAsyncResult;
            if (asyncResult == null)
                throw new ArgumentException("The IAsyncResult was not created by this channel", "result");

            lock (asyncResult)
            {
                if (asyncResult.endCalled)
                    throw new InvalidOperationException("End has already been called for this operation");
                asyncResult.endCalled = true;

                if (asyncResult.waitHandle != null)
                {
                    asyncResult.waitHandle.Close();
                    asyncResult.waitHandle = null;
                }
            }
        }
    }
}
