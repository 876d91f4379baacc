/*
 * Runs tile video decoding and rendering on dedicated high-priority threads, each owned by a
 * ThreadAgent that loops over its registered tiles. DecodingPool maps tile IDs to agents and
 * places each new tile on the agent whose summed DecodingUsageScore is lowest and below
 * MaxUsageScore, starting a new agent when none qualifies. An agent left with no tiles is parked
 * in a release list and disposed when the pool next starts or empties an agent, or when the pool
 * is disposed. Each agent guards its tile lists with its own m_Lock, while the pool guards its
 * lists and map by locking m_lstThreadPool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Runtime.InteropServices;
using RENSATO.SSM.Libraries.DataStructure;

using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;


namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
    public class ThreadAgent : IDisposable
    {
        #region member variable
        /// <summary>
        /// Loop flag read by the decoding thread on each pass; Dispose clears it to end the loop.
        /// </summary>
        private bool m_bThr;
        private Thread m_Thread;
        private object m_Lock = new object();
        /// <summary>
        /// Tiles decoded and rendered on each pass; guarded by m_Lock and set to null by Dispose.
        /// </summary>
        private List<Tile> m_lstTile = new List<Tile>();
        /// <summary>
        /// Tiles queued by ReassignDecodingThread, handled and cleared at the start of the next
        /// pass.
        /// </summary>
        private List<Tile> m_lstReassignTile = new List<Tile>();
        /// <summary>
        /// Decides whether tiles in the fake-close state are skipped by the loop.
        /// </summary>
        private SCREEN_TYPE m_nScreenType;
        #endregion
        #region constructor and Dispose
        public ThreadAgent( SCREEN_TYPE screenType )
        {
            // The thread receives this agent as its parameter and runs until m_bThr is cleared.
            m_Thread = new Thread(new ParameterizedThreadStart(RunDecodingThread));
            m_Thread.Priority = ThreadPriority.Highest;
            m_bThr = true;
            m_nScreenType = screenType;
            m_Thread.Start(this);
        }
        ~ThreadAgent()
        {
            Dispose();
        }
        public void Dispose()
        {
            m_bThr = false;
            if (m_Thread != null)
            {
                // Waits up to 5 seconds for the loop to see the cleared flag, and aborts only
                // after that; the loop's ThreadAbortException handler logs the abort.
                if (!m_Thread.Join(5000))
                {
                    if (m_Thread.IsAlive)
                    {
                        m_Thread.Abort();
                        m_Thread.Join();
                    }
                }
                m_Thread = null;
            }
            lock (m_Lock)
            {
                if (m_lstTile != null)
                {
                    m_lstTile.Clear();
                }
                if (m_lstReassignTile != null)
                {
                    m_lstReassignTile.Clear();
                }
                m_lstTile = null;
                m_lstReassignTile = null;
            }
        }
        #endregion
        #region public method

        /// <summary>
        /// timeBeginPeriod(1) raises the Windows timer resolution to 1 ms, so the loop's Sleep(1)
        /// lasts about 1 ms rather than a default timer tick.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "timeBeginPeriod", SetLastError = true)]
        public static extern UInt32 TimeBeginPeriod(UInt32 uMilliseconds);
        /// <summary>
        /// A tile that is already listed is ignored. The method always returns 0.
        /// </summary>
        public int RegisterDecodingThread(Tile tile)
        {
            lock (m_Lock)
            {
                if (m_lstTile.Contains(tile) == false)
                {
                    m_lstTile.Add(tile);
                }
            }

            return 0;
        }
        public int UnregisterDecodingThread(Tile tile)
        {
            lock (m_Lock)
            {
                if (m_lstTile.Contains(tile))
                {
                    m_lstTile.Remove(tile);
                }
            }

            return 0;
        }
        /// <summary>
        /// Only queues the tile, without filtering duplicates; the decoding thread acts on it at
        /// the start of its next pass.
        /// </summary>
        public int ReassignDecodingThread(Tile tile)
        {
            lock (m_Lock)
            {
                m_lstReassignTile.Add(tile);
            }
            return 0;
        }
        #endregion

        #region private method
        public int ThreadID { get; set; }
        /// <summary>
        /// Each pass sleeps 1 ms, handles pending reassignments and copies the tile list under the
        /// lock, then decodes every copied tile before rendering any of them. Decoding and
        /// rendering run outside the lock, so register calls do not wait on them.
        /// </summary>
        private void RunDecodingThread(Object obj)
        {
            ThreadAgent agent = obj as ThreadAgent;

            Tile[] srcTile = null;
            if (agent == null)
            {
                return;
            }

             if (Environment.OSVersion.Platform == PlatformID.Win32NT) TimeBeginPeriod(1);
            try
            {
                while (m_bThr)
                {
                    Thread.Sleep(1);
                    lock (m_Lock)
                    {
                        if (m_lstReassignTile.Count > 0)
                        {
                            // Stops as soon as this agent's usage is at or below MaxUsageScore: at
                            // 100 it breaks at once, at 120 it goes on. A listed tile is removed
                            // and re-added, which moves it to the end of this agent's list. The
                            // nested locks work because Monitor locks are reentrant, and the queue
                            // is cleared either way.
                            foreach (Tile tile in m_lstReassignTile)
                            {
                                if (agent.GetUsage() <= DecodingPool.MaxUsageScore)
                                {
                                    break;
                                }

                                if (m_lstTile.Contains(tile))
                                {
                                    UnregisterDecodingThread(tile);
                                    RegisterDecodingThread(tile);
                                }

                            }
                            m_lstReassignTile.Clear();
                        }

                        // The copy lets other threads add or remove tiles while this pass decodes.
                        srcTile = m_lstTile.ToArray();
                    }
                    if (agent.m_nScreenType == SCREEN_TYPE.SCREEN_ON_NODE) 
                    {
                        foreach (Tile tile in srcTile)
                        {
                            // On SCREEN_ON_NODE, tiles in the fake-close state are neither decoded
                            // nor rendered.
                            if (tile.m_nFakeCloseState != (int)E_FAKE_CLOSE_STATE.FAKE_CLOSE_FAKE_CLOSE)
                            {
                                tile.DecodeNextVideoFrame();
                            }
                        }
                        foreach (Tile tile in srcTile)
                        {
                            if (tile.m_nFakeCloseState != (int)E_FAKE_CLOSE_STATE.FAKE_CLOSE_FAKE_CLOSE)
                            {
                                tile.RenderNextVideoFrame();
                            }
                        }
                    }
                    else
                    {
                        foreach (Tile tile in srcTile)
                        {
                            tile.DecodeNextVideoFrame();
                        }
                        foreach (Tile tile in srcTile)
                        {
                            tile.RenderNextVideoFrame();
                        }
                    }

                }
            }
            catch (ThreadAbortException exception)
            {
                LogLib.LogManager.OutputDebugString(LogLib.LogManager.LogLevel.LOGLEVEL_ERR, this, "[EXCEPTION] DecodingPool.DecodingThread : " + exception.Message);
            }
            catch (Exception exception)
            {
                LogLib.LogManager.OutputDebugString(LogLib.LogManager.LogLevel.LOGLEVEL_ERR, this, "[EXCEPTION] DecodingPool.DecodingThread(remake) : " + exception.Message + "\n Location: " + exception.StackTrace);

                // An unexpected exception ends this thread. While the agent is still live, a fresh
                // thread restarts the loop over the same lists and replaces the m_Thread
                // reference.
                if (m_bThr)
                {
                    m_Thread = new Thread(new ParameterizedThreadStart(RunDecodingThread));
                    m_Thread.Priority = ThreadPriority.Highest;
                    m_Thread.Start(this);
                }
            }
        }
        /// <summary>
        /// Sums the tiles' DecodingUsageScore under the lock; an agent with no tiles scores 0.
        /// </summary>
        public int GetUsage()
        {
            int usage = 0;
            lock (m_Lock)
            {
                foreach (Tile tile in m_lstTile)
                {
                    usage += (int)tile.DecodingUsageScore;
                }
            }
            return usage;
        }
        public int TileCount
        {
            get
            {
                lock (m_Lock)
                {
                    return m_lstTile.Count;
                }
            }
        }
        #endregion
    }
    public class DecodingPool : IDisposable
    {
        /// <summary>
        /// Live agents; this list is also the lock object for all pool state.
        /// </summary>
        private List<ThreadAgent> m_lstThreadPool = new List<ThreadAgent>();
        private List<ThreadAgent>  m_lstReleaseThreadPool = new List<ThreadAgent>();//delete Thread that no longer has tilecount
        /// <summary>
        /// Maps each registered tile ID to the agent that owns it, with one entry per tile.
        /// </summary>
        private Dictionary<uint, ThreadAgent> m_dicThreadPool = new Dictionary<uint, ThreadAgent>();
        private SCREEN_TYPE m_nScreenType;

        /// <summary>
        /// Per-agent usage ceiling: a new tile only goes to an agent scoring below it.
        /// </summary>
        public const int MaxUsageScore = 100;


        public DecodingPool(SCREEN_TYPE screenType)
        {
            m_nScreenType = screenType;
        }
        /// <summary>
        /// XScreen's first pool, made before Initialize tells the screen type. The pool adds threads as
        /// tiles come (by usage), so the tile count XScreen passes sizes nothing.
        /// </summary>
        public DecodingPool(int nTileCount)
            : this(SCREEN_TYPE.NONE)
        {
        }
        ~DecodingPool()
        {
            Dispose();
        }
        /// <summary>
        /// Disposes live and parked agents, and each of them may block for up to 5 seconds while
        /// joining its thread.
        /// </summary>
        public void Dispose()
        {
            //remove thread pool
            lock (m_lstThreadPool)
            {
                foreach (ThreadAgent threadAgent in m_lstThreadPool)
                {
                    threadAgent.Dispose();
                }
                m_lstThreadPool.Clear();

                foreach (ThreadAgent threadAgent in m_lstReleaseThreadPool)
                {
                    threadAgent.Dispose();
                }
                m_lstReleaseThreadPool.Clear();
                m_dicThreadPool.Clear();
            }
        }
        public int RegisterDecodingThread(Tile tile)
        {
            ThreadAgent threadAgent = null;
            int nRet = 0;
            lock (m_lstThreadPool)
            {
                int nMinScore = MaxUsageScore;
                // A null tile only makes sure that at least one agent exists.
                if (tile == null)
                {
                    if (m_lstThreadPool.Count == 0)
                    {
                        threadAgent = new ThreadAgent(m_nScreenType);
                        m_lstThreadPool.Add(threadAgent);
                    }
                    return 0;
                }
                // An already-mapped tile stays with its agent. If that agent is over
                // MaxUsageScore, the tile is queued for reassignment on that same agent, not moved
                // to another one.
                if (m_dicThreadPool.TryGetValue(tile.nTileID, out threadAgent))
                {
                    if(threadAgent.GetUsage() > MaxUsageScore)
                    {
                        threadAgent.ReassignDecodingThread(tile);
                    }
                    return 0;
                }


                // Picks the least-loaded agent strictly below MaxUsageScore. With agents at 40 and
                // 90 the tile goes to the one at 40; with agents at 100 and 130 none qualifies and
                // threadAgent stays null.
                foreach (ThreadAgent agent in m_lstThreadPool)
                {
                    int nScore = agent.GetUsage();
                    if (nScore < nMinScore)
                    {
                        threadAgent = agent;
                        nMinScore = nScore;
                    }
                }
                // Starts a new agent and disposes any parked empty agents.
                if (threadAgent == null)
                {
                    threadAgent = new ThreadAgent(m_nScreenType);
                    m_lstThreadPool.Add(threadAgent);

                    foreach(ThreadAgent agent in m_lstReleaseThreadPool)
                    {
                        agent.Dispose();
                    }
                    m_lstReleaseThreadPool.Clear();
                }
                nRet = threadAgent.RegisterDecodingThread(tile);
                // Dictionary.Add throws on a duplicate ID, but the TryGetValue check above has
                // already returned for mapped IDs.
                m_dicThreadPool.Add(tile.nTileID, threadAgent);
            }
            return nRet;
        }
        public int UnregisterDecodingThread(Tile tile)
        {
            ThreadAgent threadAgent = null;
            lock (m_lstThreadPool)
            {
                if (false == m_dicThreadPool.TryGetValue(tile.nTileID, out threadAgent))
                {
                    return 0; //already unregistered
                }
                // The map entry is removed first, so a repeated call for the same tile returns
                // early.
                m_dicThreadPool.Remove(tile.nTileID);
                if (threadAgent != null)
                {
                    threadAgent.UnregisterDecodingThread(tile);

                    // An emptied agent leaves the live list so no new tile picks it, but its
                    // thread keeps looping until it is disposed. Only the most recently emptied
                    // agent stays parked, and any agent parked earlier is disposed here.
                    if (threadAgent.TileCount == 0)
                    {
                        m_lstThreadPool.Remove(threadAgent);
                        foreach (ThreadAgent agent in m_lstReleaseThreadPool)
                        {
                            agent.Dispose();
                        }
                        m_lstReleaseThreadPool.Clear();
                        m_lstReleaseThreadPool.Add(threadAgent);
                    }
                }
                
            }
            return 0;
        }
    }
}
