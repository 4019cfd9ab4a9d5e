/*
 * Counts completed operations against a total and reports percentage progress through a Progress
 * callback, firing only when the whole-number percentage rises above the last one reported.
 * NumOperations should be set before incrementing, and the callback's return value is passed back
 * to the caller as wasCancelled.
 */
using System;
using AudioBotPlugIns;

namespace AudioBot
{
    public class ProgressTracker
    {
        uint m_lastPercent = 0;

        public uint NumOperations = 0;
        public uint CurOperation = 0;

        public uint Percent
        {
            get
            {
                // Equality is tested first, so a tracker with zero operations reports 100, not 0.
                // Integer division truncates: 1 of 3 gives 33 and 2 of 3 gives 66.
                if (NumOperations == CurOperation)
                {
                    return 100;
                }
                if (NumOperations == 0)
                {
                    return 0;
                }
                return (uint)(CurOperation * 100 / NumOperations);
            }
        }

        public void IncrementAndFire(Progress progressUpdate, out bool wasCancelled)
        {
            wasCancelled = false;

            CurOperation++;

            if (progressUpdate != null)
            {
                uint tmpPercent = Percent;
                // Reporting only on increases keeps the callback to at most one call per
                // percentage point; when no report is made, wasCancelled stays false.
                if (tmpPercent > m_lastPercent)
                {
                    wasCancelled = progressUpdate(tmpPercent, "");
                    m_lastPercent = tmpPercent;
                }                
            }
        }

        public void IncrementByAmountAndFire( Progress progressUpdate, uint increment, out bool wasCancelled )
        {
            wasCancelled = false;

            CurOperation += increment;

            // Clamping keeps a large increment from pushing the count past the total.
            if (CurOperation > NumOperations)
            {
                CurOperation = NumOperations;
            }

            if (progressUpdate != null)
            {
                uint tmpPercent = Percent;
                if (tmpPercent > m_lastPercent)
                {
                    wasCancelled = progressUpdate(tmpPercent, "");
                    m_lastPercent = tmpPercent;
                }  
            }
        }

        public void CompleteAndFire(Progress progressUpdate)
        {
            CurOperation = NumOperations;

            if (progressUpdate != null)
            {
                uint tmpPercent = Percent;
                if (tmpPercent > m_lastPercent)
                {
                    // The callback's return value is ignored here, so completion never reports a
                    // cancellation.
                    progressUpdate(tmpPercent, "");
                    m_lastPercent = tmpPercent;
                } 
            }
        }
    }
}
