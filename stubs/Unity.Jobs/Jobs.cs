// Stand-in for Unity.Jobs: a scheduled job runs at once on the calling thread.
using Unity.Collections;

namespace Unity.Jobs
{
    public interface IJob
    {
        void Execute();
    }

    public struct JobHandle
    {

        public void Complete() { }

        public static void CompleteAll(NativeArray<JobHandle> jobs) { }
    }

    public static class IJobExtensions
    {
        /// <summary>Runs Execute on the job's copy; containers in it share storage with the caller's.</summary>
        public static JobHandle Schedule<T>(this T jobData, JobHandle dependsOn = default) where T : struct, IJob
        {
            jobData.Execute();
            return new JobHandle();
        }
    }
}
