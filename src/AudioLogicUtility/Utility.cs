/*
 * Builds a text memory report from Unity's Profiler with five labelled figures: Mono heap size and
 * used size, then total allocated, reserved and unused reserved memory.
 */
using UnityEngine;

namespace AudioLogicUtility
{
	public class Utility{
		public static string Profile()
	    {
	        System.Text.StringBuilder sb = new System.Text.StringBuilder();
	        
	        sb.Append("MonoHeapSize: ");
	        sb.Append(Profiler.GetMonoHeapSize());
	        // Each later label starts with a newline, so the returned string has no trailing one.
	        sb.Append("\nMonoUsedSize: ");
	        sb.Append(Profiler.GetMonoUsedSize());
	        sb.Append("\nTotalAllocatedMemory: ");
	        sb.Append(Profiler.GetTotalAllocatedMemory());
	        sb.Append("\nTotalReservedMemory: ");
	        sb.Append(Profiler.GetTotalReservedMemory());
	        sb.Append("\nTotalUnusedReservedMemory: ");
	        sb.Append(Profiler.GetTotalUnusedReservedMemory());

	        return sb.ToString();
	    }
	}
}
