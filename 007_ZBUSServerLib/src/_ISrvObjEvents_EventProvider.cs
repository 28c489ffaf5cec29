/*
 * Turns the server's COM connection-point callbacks into ordinary .NET events. On the first
 * subscription it looks up the connection point from the container given to the constructor. Each
 * add then creates its own sink helper, advises it, and keeps it with its cookie in a list. Each
 * remove finds the first sink holding an equal delegate and unadvises it, and if that was the last
 * sink it releases the connection point. All changes to the shared fields happen under a lock on
 * the instance, and Dispose or the finalizer unadvises whatever sinks remain.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;
using ZBUSServerLib;

namespace ZBUSServerLib
{
    /// <summary>
    /// One sink per subscription means the server calls every advised sink for each callback, and
    /// each sink passes the call on only if it holds a handler for that callback.
    /// </summary>
    internal sealed class _ISrvObjEvents_EventProvider : _ISrvObjEvents_Event, IDisposable
    {
        /// <summary>
        /// Kept for the object's whole lifetime, so Init can look the connection point up again
        /// after the last handler was removed and the connection point was released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink helpers currently advised, in subscription order. It is null before the first add
        /// and after teardown, and is set and cleared together with the connection point.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected; each add checks it to decide whether Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Called only from an add accessor, under the lock, when no connection point is held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid tmpIID;
            // These 16 bytes form the interface ID requested from the container; it is passed by
            // reference because FindConnectionPoint takes it that way.
            tmpIID = new Guid(new byte[]{ 0x10, 0xE2, 0x4A, 0x3E, 0xDD, 0x9D, 0xE5, 0x49, 0xA9, 0x59, 0x2F, 0xF5, 0x0D, 0x9C, 0x12, 0x48 });
            // A failure HRESULT from the container surfaces as an exception, so the add fails
            // before any sink is advised.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);

            m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;
            // A fresh list is started on every Init, because teardown sets the old one to null.
            m_aEventSinkHelpers = new ArrayList();
        }

        public event _ISrvObjEvents_NewAddressEventHandler NewAddress
        {
            // Every subscription gets its own sink and cookie, even for a delegate already added.
            // Adding the same handler twice gives two sinks, and the server then reaches it twice
            // per callback.
            add
            {
                lock (this)
                {
                    // Lazy connect: the first handler of any of the seven events triggers Init,
                    // and later ones reuse the same connection point.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    // Advise registers the sink with the server and returns the cookie that
                    // Unadvise needs later. If it throws, nothing has been added to the list.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_NewAddressDelegate = value;
                    // Listed so that remove and Unadvise can find the sink and its cookie again.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            // Does nothing when no sink list exists or when no sink holds an equal delegate.
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        // The count is read before any removal; the loop always breaks right after
                        // removing, so the shifted list is never indexed again.
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            // Delegate Equals compares the target and method, so a different
                            // delegate instance wrapping the same method on the same object also
                            // matches. Only the first match is removed.
                            if ((tmpEntry.m_NewAddressDelegate != null) && (tmpEntry.m_NewAddressDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                // Worked case: with one NewAddress and one SystemError handler,
                                // removing NewAddress sees a count of 2 and stops here, keeping
                                // the connection point for the SystemError sink.
                                if (intSinkCount > 1) break;
                                // Reached only when the removed sink was the only one. The
                                // connection point is released and both fields are cleared, so the
                                // next add runs Init again.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same add and remove pattern as NewAddress, storing the handler in the sink's SystemError
        /// slot. Sinks for different events share one list and one connection point.
        /// </summary>
        public event _ISrvObjEvents_SystemErrorEventHandler SystemError
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    // Only this slot is set, so this sink ignores every other callback the server
                    // sends it.
                    tmpSinkHelper.m_SystemErrorDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            if ((tmpEntry.m_SystemErrorDelegate != null) && (tmpEntry.m_SystemErrorDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                // The count covers sinks of all events, so removing the last
                                // SystemError handler keeps the connection point while any other
                                // handler remains.
                                if (intSinkCount > 1) break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, for the callback that carries a fulladr, a code and a data array.
        /// </summary>
        public event _ISrvObjEvents_NewMessageEventHandler NewMessage
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_NewMessageDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            // Removing null finds no match, since a stored delegate is only
                            // compared when it is non-null and never equals null.
                            if ((tmpEntry.m_NewMessageDelegate != null) && (tmpEntry.m_NewMessageDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                if (intSinkCount > 1) break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public event _ISrvObjEvents_OwnDeviceOfflineEventHandler OwnDeviceOffline
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    // Each Advise adds one more sink the server calls. With three handlers on any
                    // events, the server makes three calls per callback, and two of them end at a
                    // null check in the sink.
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_OwnDeviceOfflineDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            if ((tmpEntry.m_OwnDeviceOfflineDelegate != null) && (tmpEntry.m_OwnDeviceOfflineDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                // The cookie returned by Advise for this sink tells the server
                                // which registration to drop.
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                if (intSinkCount > 1) break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public event _ISrvObjEvents_OwnDeviceOnlineEventHandler OwnDeviceOnline
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_OwnDeviceOnlineDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            if ((tmpEntry.m_OwnDeviceOnlineDelegate != null) && (tmpEntry.m_OwnDeviceOnlineDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                // Worked case: with only one OwnDeviceOnline handler the count is
                                // 1, so after Unadvise the code falls through, releases the
                                // connection point and clears the list. A later remove then stops
                                // at the null check.
                                if (intSinkCount > 1) break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern; this callback takes no arguments, so the sink invokes the handler with
        /// none.
        /// </summary>
        public event _ISrvObjEvents_PutDequeEmptyEventHandler PutDequeEmpty
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_PutDequeEmptyDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            if ((tmpEntry.m_PutDequeEmptyDelegate != null) && (tmpEntry.m_PutDequeEmptyDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                if (intSinkCount > 1) break;
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public event _ISrvObjEvents_NetworkCheckFinishedEventHandler NetworkCheckFinished
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    _ISrvObjEvents_SinkHelper tmpSinkHelper = new _ISrvObjEvents_SinkHelper();
                    int tmpCookie = 0;
                    m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_NetworkCheckFinishedDelegate = value;
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int intSinkCount = m_aEventSinkHelpers.Count;
                        for (int i = 0; i < intSinkCount; i++)
                        {
                            _ISrvObjEvents_SinkHelper tmpEntry = (_ISrvObjEvents_SinkHelper) m_aEventSinkHelpers[i];
                            if ((tmpEntry.m_NetworkCheckFinishedDelegate != null) && (tmpEntry.m_NetworkCheckFinishedDelegate.Equals(value)))
                            {
                                m_aEventSinkHelpers.RemoveAt(i);
                                m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                                if (intSinkCount > 1) break;
                                // ReleaseComObject drops this wrapper's reference to the
                                // connection point; the container reference is kept for a later
                                // Init.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only stores the container. The cast throws InvalidCastException if the object does not
        /// implement IConnectionPointContainer, and no COM call is made until the first add.
        /// </summary>
        public _ISrvObjEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }
        /// <summary>
        /// Disconnects all remaining sinks right away instead of leaving it to the finalizer.
        /// </summary>
        public void Dispose()
        {
            Unadvise();
            // After an explicit Unadvise there is nothing left for the finalizer to do.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Runs only if Dispose was not called. An exception escaping a finalizer would end the
        /// process, so any failure from Unadvise is swallowed.
        /// </summary>
        ~_ISrvObjEvents_EventProvider()
        {
            try
            {
                Unadvise();
            }
            catch (Exception)
            {
            }
        }
        // what tlbimp's Finalize does: unadvises every sink and releases the connection point
        private void Unadvise()
        {
            // Takes the same lock as the accessors, so no add or remove runs while sinks are being
            // torn down.
            lock (this)
            {
                // Covers both the never-connected and the already-torn-down state, so a second
                // Dispose, or a remove after Dispose, does nothing more.
                if (m_ConnectionPoint == null) return;
                // Each sink is unadvised with its own cookie before the shared connection point is
                // released, because every Unadvise call goes through that connection point.
                foreach (_ISrvObjEvents_SinkHelper tmpEntry in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(tmpEntry.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                // Cleared as in the remove path, so a later add would connect again through Init.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
