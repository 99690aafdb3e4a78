/*
 * Connects .NET handlers for the COM CommandMsg event to the engine's connection point. Each
 * handler that is added gets its own sink helper, which is advised on the connection point;
 * removing the handler unadvises that sink. The container is held only by a weak reference, and
 * the connection point is looked up lazily on the first add. Add and remove both lock on the
 * provider instance. The last removal releases the connection point and clears the sink list, so
 * the next add looks the connection point up again.
 */
using System;
using System.ServiceModel;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace BackupClientEngineControlLib
{
    sealed internal partial class BEngineEvents_EventProvider : BEngineEvents_Event, IDisposable
    {
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, in the order they were added. It is null until
        /// Init runs, and null again after the last handler is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint = null;

        void Init()
        {
            IConnectionPoint iConnectionPoint = null;
            Guid riid = new Guid(new byte[]{99,168,76,22,91,139,253,76,136,121,49,194,166,156,186,58});
            ((IConnectionPointContainer)this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref riid, out iConnectionPoint);
            this.m_ConnectionPoint = (IConnectionPoint)iConnectionPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }
        public void add_CommandMsg(BEngineEvents_CommandMsgEventHandler value)
        {
            Monitor.Enter(this);
            checked
            {
                try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    // A new sink is made for each add, so adding the same delegate twice advises
                    // twice and needs two removes.
                    BEngineEvents_SinkHelper bEngineEvents_SinkHelper = new BEngineEvents_SinkHelper();
                    int num = 0;
                    this.m_ConnectionPoint.Advise(bEngineEvents_SinkHelper, out num);
                    // The cookie returned by Advise is kept so that remove can unadvise exactly
                    // this sink.
                    bEngineEvents_SinkHelper.m_dwCookie = num;
                    bEngineEvents_SinkHelper.m_CommandMsgDelegate = value;
                    this.m_aEventSinkHelpers.Add(bEngineEvents_SinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }


        public void remove_CommandMsg(BEngineEvents_CommandMsgEventHandler value)
        {
            Monitor.Enter(this);
            checked
            {
                try
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        // The count is captured before any removal. The loop breaks right after
                        // RemoveAt, so the shifted indices are never read.
                        int count = this.m_aEventSinkHelpers.Count;
                        int num = 0;
                        if (0 < count)
                        {
                            do
                            {
                                BEngineEvents_SinkHelper bEngineEvents_SinkHelper = (BEngineEvents_SinkHelper)this.m_aEventSinkHelpers[num];
                                if (bEngineEvents_SinkHelper.m_CommandMsgDelegate != null)
                                {
                                    // Only the first sink whose delegate equals the given one is
                                    // removed on each call.
                                    if (bEngineEvents_SinkHelper.m_CommandMsgDelegate.Equals(value))
                                    {
                                        this.m_aEventSinkHelpers.RemoveAt(num);
                                        this.m_ConnectionPoint.Unadvise(bEngineEvents_SinkHelper.m_dwCookie);
                                        // With two sinks, removing one leaves one registered and
                                        // keeps the connection point. Removing that last one
                                        // (count 1) releases the point and nulls the list.
                                        if (count > 1)
                                        {
                                            break;
                                        }
                                        Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                        this.m_ConnectionPoint = null;
                                        this.m_aEventSinkHelpers = null;
                                        break;
                                    }
                                }
                                num++;
                            }
                            while (num < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        public BEngineEvents_EventProvider(object ConnectionPointContainer_Renamed)
        {
            this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer)ConnectionPointContainer_Renamed, false);
        }

        public void Dispose()
        {
            // Only finalization is suppressed here; sinks that are still advised stay registered.
            GC.SuppressFinalize(this);
        }

    }



}
