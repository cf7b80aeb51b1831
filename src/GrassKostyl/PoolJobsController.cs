/*
 * Owns one PoolJob per pool and runs them on the .NET thread pool. Init must be called before Run
 * and IsDone, and after Run a caller polls IsDone to learn when every queued job has finished.
 */
using System.Threading;
using UnityEngine;

namespace GrassKostyl
{
    public class PoolJobsController
    {
        PoolJob[] jobs;

        public PoolJobsController()
        {

        }

        public void Init(Pool[] poolsData)
        {
            jobs = new PoolJob[poolsData.Length];
            for (int i = 0; i < jobs.Length; i++)
            {
                // Pools without chunk positions get no job and are skipped by both Run and IsDone.
                if (poolsData[i].chunkData.positions != null) jobs[i] = new PoolJob(poolsData[i]);
            }
        }

        public void Run()
        {
            for (int i = 0; i < jobs.Length; i++)
            {
                if(jobs[i] == null) continue;
                // Cleared before queueing so that a poll right after Run can't report the job as
                // done before its worker has started.
                jobs[i].IsDone = false;
                if(!ThreadPool.QueueUserWorkItem(jobs[i].Run)) // async
                {
                    Debug.LogWarning("ThreadPool.QueueUserWorkItem cannot add to queue #" + i + "!\nPoolJobsController.cs : Run()");
                }
            }
        }

        public bool IsDone()
        {
            // This also stays true when every slot is null.
            bool done = true;
            for (int i = 0; i < jobs.Length; i++)
            {
                if(jobs[i] != null && !jobs[i].IsDone)
                {
                    done = false;
                    break;
                }
            }
            return done;
        }
    }
}
