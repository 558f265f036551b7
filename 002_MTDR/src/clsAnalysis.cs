/*
 * Locates the cable start, the cable end and a fault in sample traces by threshold and slope
 * tests, and sorts ARC frames by energy and similarity to build DART difference data.
 * vAnalyze_signal drives the ARC work in a fixed order: TDR energy, per-frame ARC energy and
 * all-frames DART energy, then either similarity grouping or an energy-window and DART-energy
 * fallback, and finally the DART buffer. The steps pass results through public fields (energy
 * arrays, good-trace lists and their counts, averaged group traces) and through the shared
 * Program.s_clsData and Program.s_clsCfg objects, so each step depends on the ones before it
 * having run. bSimilarity_calc also switches the shared FilterTraces setting, which later steps
 * read. Long loops call vWait, which can let the UI process messages mid-analysis.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

namespace MTDR
{
    /// <summary>
    /// Class for calculating cable end, fault location, DART
    /// </summary>
    public class clsAnalysis
    {
        #region Variables & constructor
        /// <summary>
        /// Peak threshold, always used offset by m_fZeroValue: a sample must exceed c_fMaxThreshold
        /// + m_fZeroValue to count as part of a peak, and half of that sum is the drop
        /// bFind_cable_end accepts as the cable end.
        /// </summary>
        private const float c_fMaxThreshold = 12.75F;
        /// <summary>
        /// Fault threshold, used without the zero offset: iFind_fault treats a sample at or below
        /// it as a fault candidate.
        /// </summary>
        private const float c_fMinThreshold = -25.5F;
        /// <summary>
        /// Milliseconds vWait sleeps before pumping UI messages.
        /// </summary>
        private const int c_iDelayForProgressUpdate = 1;
        private float m_fZeroValue;
        /// <summary>
        /// Next write slot in m_uARCEnergy; vInit_energy resets it and each vCalc_ARC_energy call
        /// advances it by one, so slots follow call order rather than the frame argument.
        /// </summary>
        private uint m_uEnergyIndex;

        public ulong m_uEnergyAvg;
        /// <summary>
        /// Sum of squares of the averaged TDR trace; the ARC energy window, the DART energy filter
        /// and the similarity energy floor are all derived from it.
        /// </summary>
        public float m_fTDREnergy;
        /// <summary>
        /// ARC energy per frame in vCalc_ARC_energy call order; the arrays here hold 1024 entries,
        /// which bounds the frame count.
        /// </summary>
        public uint[] m_uARCEnergy = new uint[1024];
        /// <summary>
        /// Frame number stored at each frame's index, used by vFind_good_ARC_traces to name the
        /// frames it keeps.
        /// </summary>
        public uint[] m_uEnergyTrace = new uint[1024];
        /// <summary>
        /// Length of the active list m_uGoodARCTraces; vAnalyze_signal sets it from either the
        /// filtered or the unfiltered count.
        /// </summary>
        public uint m_uNumGoodARCTraces;
        public uint[] m_uGoodARCEnergy = new uint[1024];
        public uint m_uNumGoodARCTracesFiltered;
        public uint m_uNumGoodARCTracesUnFiltered;
        /// <summary>
        /// Active good-trace list; vAnalyze_signal assigns it the filtered or the unfiltered array,
        /// so it then refers to that same array object.
        /// </summary>
        public uint[] m_uGoodARCTraces = new uint[1024];
        /// <summary>
        /// Holds positions in m_iaGoodArcTraces (averaged group traces), not frame numbers.
        /// </summary>
        public uint[] m_uGoodARCTracesFiltered = new uint[1024];
        /// <summary>
        /// Frame numbers whose ARC energy lies strictly inside the TDR energy window.
        /// </summary>
        public uint[] m_uGoodARCTracesUnFiltered = new uint[1024];
        /// <summary>
        /// Multipliers on m_fTDREnergy: a trace passes vFind_good_ARC_traces only strictly between
        /// lo and hi times it, and vCalc_DART_energy processes only traces below hi times it.
        /// </summary>
        public float m_fPctTDREnergyHiLimit = 1.5F;
        public float m_fPctTDREnergyLoLimit = 0.5F;

        /// <summary>
        /// DART energy indexed by position in the list vCalc_DART_energy walked: the frame number
        /// in all-frames mode, the good-list position otherwise.
        /// </summary>
        public uint[] m_uDARTEnergy = new uint[1024];
        /// <summary>
        /// Smallest DART energy seen in the last vCalc_DART_energy run; vFind_good_DART_traces
        /// keeps traces above twice this value.
        /// </summary>
        private uint m_uMinDARTEnergy;

        public uint m_uNumGoodDARTTraces;
        /// <summary>
        /// Frame numbers of traces passing the DART cut, paired by position with m_uGoodDARTEnergy.
        /// </summary>
        public uint[] m_uGoodDARTTraces = new uint[1024];
        public uint[] m_uGoodDARTEnergy = new uint[1024];

        /// <summary>
        /// Number of similarity groups with more than one member, equal to the row count of
        /// m_iaGoodArcTraces.
        /// </summary>
        public uint m_uiNumGoodARCTraces;
        /// <summary>
        /// One averaged ARC trace per multi-member group, largest group first; rebuilt on each
        /// bSimilarity_calc call.
        /// </summary>
        public int[][] m_iaGoodArcTraces;

        /// <summary>
        /// Per-frame rows of mean absolute sample difference to every other frame: 0 against
        /// itself, 100000 against a frame failing the energy floors.
        /// </summary>
        public uint[][] m_uiaSimilarity = new uint[1024][];
        /// <summary>
        /// Number of frames found similar to each frame; 0 for frames skipped as bases because they
        /// were already grouped.
        /// </summary>
        public uint[] m_uiaSimilarTo = new uint[1024];

        /// <summary>
        /// Highest group number handed out so far; numbering starts at 1.
        /// </summary>
        public uint m_uiCurrentGroup = 1;
        /// <summary>
        /// Group number per frame, 0 meaning no group.
        /// </summary>
        public uint[] m_uiaTraceGroupNum = new uint[1024];
        /// <summary>
        /// Members per group, indexed by group number until the sort in bSimilarity_calc and by
        /// sorted position afterwards.
        /// </summary>
        public uint[] m_uiaNumTracesPerGrp = new uint[1024];

        /// <summary>
        /// Results of the last cable-end search, kept between calls and cleared by vReset.
        /// </summary>
        private int m_iEndOfCable;
        private int m_iEndOfCablePeak;
        /// <summary>
        /// When set, vWait lets the UI update during long loops.
        /// </summary>
        public bool m_bDisplayWaitForAnalyzing;

        public clsAnalysis()
        {
            m_iEndOfCable = 0;
        }

        /// <summary>
        /// Write-only; shifts the peak threshold of the cable start and end searches, so it has to
        /// be set before they run.
        /// </summary>
        public float ZeroValue
        {
            set
            {
                m_fZeroValue = value;
            }
        }
        #endregion

        #region Public functions

        /// <summary>
        /// Clears the stored cable-end results; the zero value stays as set.
        /// </summary>
        public void vReset()
        {
            m_iEndOfCable = 0;
            m_iEndOfCablePeak = 0;
        }

        /// <summary>
        /// Caculates the cable end from TDR data
        /// </summary>
        /// <param name="fData">TDR Data</param>
        /// <param name="iEndOfCable">The end of cable index</param>
        /// <returns></returns>
        public bool bFind_cable_end(float[] fData, out int iEndOfCable)
        {
            // Stays false unless the backward walk accepts a drop; every other exit returns false.
            bool bEndOfCableFound = false;
            float fMax = 0;
            int iMax;
            int iStart;
            int iStart1;
            int i;

            try
            {
                // Step 1: stop at the first rise whose upper sample exceeds the peak threshold.
                for (i = 0; i < fData.Length - 1; i++)
                {
                    if ((fData[i + 1] > fData[i]) &&
                       (fData[i + 1] > c_fMaxThreshold + m_fZeroValue))
                    {
                        break;
                    }
                }
                // Moves past the threshold sample so the next loop starts on the pulse.
                i++;

                // Step 2: climb to the top of the pulse, stopping where the next sample falls.
                while (i < fData.Length)
                {
                    if (fData[i + 1] < fData[i])
                        break;
                    i++;
                }
                // Step 3: walk down the falling edge until the next sample is non-falling and
                // under the threshold; iStart is that point and becomes the answer when no end
                // peak is found.
                while (i < fData.Length)
                {
                    if ((fData[i + 1] >= fData[i]) && (fData[i + 1] < c_fMaxThreshold + m_fZeroValue))
                        break;
                    i++;
                }
                iStart = i;
                // A single flat sample at the foot of the pulse is skipped before the extra step
                // below.
                if (i < fData.Length)
                {
                    if (fData[i + 1] == fData[i])
                        i++;
                }

                if (i < fData.Length)
                {
                    i++;// this 4 lines are a patch to resolve problems with incorrect TDR processing with flat pulse at top of data
                }

                // Lower bound of the backward walk, so an accepted end always lies after the
                // launch pulse.
                iStart1 = i;

                //we find the max in this point. 
                iMax = iFind_max_rev(fData, i, c_fMaxThreshold + m_fZeroValue, ref fMax);
                // Stored even when it is -1, which sends the code to the iStart fallback.
                m_iEndOfCablePeak = iMax;

                if (iMax > 0)
                {//we found our max.
                    if (fMax > m_fZeroValue)
                    {
                        i = iMax;

                        // Walk back from just before the end peak toward iStart1, looking for the
                        // first sample under half the peak threshold, the foot of the peak's
                        // rising edge.
                        i--;

                        while (i > iStart1)
                        {
                            // With m_fZeroValue 0 the cut is 12.75 / 2 = 6.375; the zero value is
                            // inside the halving, so a zero of 2 gives (12.75 + 2) / 2 = 7.375.
                            if (fData[i] < (c_fMaxThreshold + m_fZeroValue) / 2.0)
                            {
                                //added check for flat line at max value without drop in value before cable end. 
                                int iIndex1;
                                int iNumInc = 0;
                                bEndOfCableFound = true;
                                // The candidate is rejected when more than five of the ten samples
                                // before it (index 0 excluded) are lower than it; the walk then
                                // keeps going back. Example: a candidate of 5.0 with six of those
                                // samples below 5.0 is rejected.
                                for (iIndex1 = i - 1; iIndex1 > 0; iIndex1--)
                                {
                                    if (iIndex1 < i - 10)
                                        break;
                                    if (fData[iIndex1] < fData[i])
                                    {
                                        iNumInc++;
                                        if (iNumInc > 5)
                                        {
                                            bEndOfCableFound = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Stops at the first accepted candidate; if none is accepted the loop
                            // ends at iStart1 with the flag false, and that index is still
                            // returned.
                            if (bEndOfCableFound == true)
                                break;
                            i--;
                        }
                    }
                    else//this bit of code prevents data that first increases into the fault or caused by the fault from being used as if it were the end of the cable
                        i = iStart;
                }
                else
                    i = iStart;

                iEndOfCable = i;
            }
            catch
            {
                // Any exception raised above reports no end with index 0, and that 0 is also
                // stored in m_iEndOfCable.
                bEndOfCableFound = false;
                iEndOfCable = 0;
            }
            m_iEndOfCable = iEndOfCable;
            return (bEndOfCableFound);
        }

        /// <summary>
        /// Find max by searching from the end.
        /// </summary>
        /// <param name="fData"></param>
        /// <param name="iStartIndex"></param>
        /// <param name="fPeakThreshold"></param>
        /// <param name="fMax"></param>
        /// <returns></returns>
        public int iFind_max_rev(float[] fData, int iStartIndex, float fPeakThreshold, ref float fMax)
        {
            // -1 means no peak; index 0 is never returned, because a result needs the break below
            // and that break needs iMaxIndex > 0.
            int iMaxIndex = -1, i;
            float f;

            // The running maximum starts at 0, so samples at or below 0 never become the maximum.
            fMax = 0;
            // Scans from the last sample back to iStartIndex, raising the running maximum and
            // recording its index once it exceeds the threshold.
            for (i = fData.Length - 1; i >= iStartIndex; i--)
            {
                f = fData[i];
                if (f > fMax)
                {
                    fMax = f;

                    if (fMax > fPeakThreshold)
                        iMaxIndex = i;
                }
                else
                {
                    if (f < fMax)
                    {
                        // Stop once the scan is past the top of a peak. Example with threshold
                        // 12.75 and data 0, 0, 20, 30, 15, 0 from index 0: the scan takes 15 at
                        // index 4, then 30 at 3, and at index 2 the value 20 meets the test, so it
                        // returns 3 with fMax 30.
                        if ((f > fPeakThreshold) && (i - 1 > iStartIndex))
                        {
                            if ((fData[i - 1] < fMax) && (iMaxIndex > 0))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            // A scan reaching iStartIndex without that stop returns -1 even if a maximum above the
            // threshold was seen, so a peak whose far side runs into the start of the range is not
            // reported.
            if (i < iStartIndex)
                iMaxIndex = -1;
            // fMax is reloaded from the chosen index so it matches the returned sample.
            if ((iMaxIndex >= iStartIndex) && (iMaxIndex <= fData.Length - 1))
                fMax = fData[iMaxIndex];
            else
                iMaxIndex = -1;

            return iMaxIndex;
        }

        /// <summary>
        /// Find first sample below the fault threshold. from uiStartIndex. return -1 if threshold is not found.
        /// </summary>
        /// <param name="fData"></param>
        /// <param name="uiStartIndex"></param>
        /// <returns></returns>
        public int iFind_fault(float[] fData, uint uiStartIndex, uint uiDataLen, float[] fTDRData, int[] iARCData)
        {
            uint uiI;
            // 0 doubles as not found, so a fault at index 0 yields -1.
            uint uFaultIndex = 0;

            // uiDataLen bounds the scan; only the first array is tested against c_fMinThreshold,
            // while the other two only feed bCurves_moving_opposite at the same index.
            for (uiI = uiStartIndex; uiI < uiDataLen; uiI++)
            {
                if (fData[uiI] <= c_fMinThreshold)
                {
                    // A dip counts only when the two other traces pass the direction test just
                    // after it.
                    if (bCurves_moving_opposite(fTDRData, iARCData, uiI))
                    {
                        uFaultIndex = uiI;
                        break;
                    }
                    else
                    {
                        // Rejected dip: skip forward over its samples at or below the threshold;
                        // the for loop's own increment then also steps past the first sample back
                        // above it.
                        uFaultIndex = 0;
                        do
                        {
                            uiI++;
                        } while ((uiI < uiDataLen) && !(fData[uiI] > c_fMinThreshold));
                    }
                }
            }
            if (uFaultIndex > 0)
            {
                // Walk back from just before the dip while each sample is higher than the next one
                // and not exactly 0, to find where the descent into the dip begins.
                uiI = uFaultIndex - 1;
                for (; uiI > uiStartIndex; uiI--)
                {
                    if ((fData[uiI] <= fData[uiI + 1]) || (fData[uiI] == 0))
                    {
                        break;
                    }
                }
                // Example: fData 0, 2, 5, -3, -10, -30 with the dip accepted at index 5: the walk
                // passes -10, -3 and 5, stops at index 1 because 2 <= 5, and returns 2. A walk
                // reaching uiStartIndex returns uiStartIndex + 1.
                return ((int)uiI + 1);
            }
            else
                return -1;
        }

        /// <summary>
        /// Find start of cable.
        /// </summary>
        /// <param name="fData"></param>
        /// <returns></returns>
        public uint uiFind_start_of_cable(float[] fData)
        {
            uint i = 0;

            // Same three steps as the start of bFind_cable_end: first rise above the threshold,
            // top of the pulse, then back under the threshold. A trace with no such pulse ends at
            // its last sample.
            while (i < (fData.Length - 1))
            {
                if ((fData[i + 1] > fData[i]) &&
                  (fData[i + 1] > c_fMaxThreshold + m_fZeroValue))
                {
                    break;
                }
                i++;
            }
            // The increment is unconditional, so the result is at least 1, even for an empty
            // array.
            i++;
            while (i < (fData.Length - 1))
            {
                if (fData[i + 1] < fData[i])
                    break;
                i++;
            }
            while (i < (fData.Length - 1))
            {
                if ((fData[i + 1] >= fData[i]) && (fData[i + 1] < (c_fMaxThreshold + m_fZeroValue)))
                    break;
                i++;
            }
            return i;
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Looks up to 16 steps forward from uiIndex for a run of steps where the ARC trace falls
        /// while the TDR trace rises or sits between -10 and 10; any other step resets the run to
        /// 0.
        /// </summary>
        private bool bCurves_moving_opposite(float[] fTDR, int[] iARC, uint uiIndex)
        {
            bool bRetVal;
            int iCtr;
            int iI;
            int iConsecIncTDR = 5;
            int iNumDataPntsToChk = 15;

            iCtr = 0;
            // uiIndex is a copy, so advancing it leaves the caller's index unchanged; fTDR is read
            // at the same positions as iARC, so it needs at least as many samples.
            for (iI = 0; (uiIndex < iARC.Length - 1 && iCtr < iConsecIncTDR && iI <= iNumDataPntsToChk); uiIndex++, iI++)
            {
                if (iARC[uiIndex + 1] < iARC[uiIndex])
                {
                    if ((fTDR[uiIndex + 1] > fTDR[uiIndex]) || ((fTDR[uiIndex] < 10) && (fTDR[uiIndex] > -10)))
                    {//ARC Increases and TDR Increases
                        iCtr++;
                    }
                    else
                        iCtr = 0;
                }
                else
                    iCtr = 0;
            }
            // Counting stops at 5 but a run of 3 is enough. Example: ARC falling over three steps
            // while TDR rises gives 3 >= 5 - 2, so true; a break after two steps resets the count.
            if (iCtr >= iConsecIncTDR - 2)
                bRetVal = true;
            else
                bRetVal = false;

            return bRetVal;
        }

        /// <summary>
        /// Type 0, or TDR mode, clears only the TDR energy; otherwise the ARC energy buffers, the
        /// write slot and the good-trace count are cleared, which a pass of vCalc_ARC_energy needs
        /// first.
        /// </summary>
        public void vInit_energy(int iCurveType)
        {
            if ((iCurveType == 0) || (Program.s_eMode == eMode.M_TDR))
            {
                m_fTDREnergy = 0;
            }
            else
            {
                m_uEnergyIndex = 0;
                m_uEnergyAvg = 0;
                m_uNumGoodARCTraces = 0;
                for (int i = 0; i < m_uARCEnergy.Length; i++)
                    m_uARCEnergy[i] = 0;
                for (int i = 0; i < m_uEnergyTrace.Length; i++)
                    m_uEnergyTrace[i] = 0;
            }
        }

        public void vCalc_ARC_energy(Int16[] iData, uint uFrame, uint uLen)
        {
            uint uEnergy = 0, i, uPending;

            // Frames sit end to end in one flat buffer. Example: frame 2 of length 512 reads
            // samples 1024 to 1535; each Int16 square fits in an int before the cast.
            uPending = uFrame * uLen;

            m_uEnergyTrace[uFrame] = uFrame;

            for (i = 0; i < uLen; i++)
            {
                uEnergy += (uint)(iData[uPending] * iData[uPending]);
                uPending++;
            }
            // The energy goes to the next slot rather than to uFrame, so callers fill frames in
            // order from 0 after vInit_energy.
            m_uARCEnergy[m_uEnergyIndex] = uEnergy;
            m_uEnergyIndex++;
        }

        public void vCalc_TDR_energy(float[] fData, uint uLen)
        {
            // Sum of squares of the first uLen samples, replacing the previous value.
            m_fTDREnergy = 0;

            for (uint i = 0; i < uLen; i++)
                m_fTDREnergy += fData[i] * fData[i];
        }

        /// <summary>
        /// Energy of the difference between an ARC frame and the averaged TDR trace. With
        /// bAllFrames every frame 0 to uNumFrames - 1 is visited; otherwise only frames listed in
        /// m_uGoodARCTraces, stored at their list position.
        /// </summary>
        public void vCalc_DART_energy(Int16[] iARCData, float[] fTDRAvgData, uint uNumFrames, uint uFrameSize, bool bAllFrames)
        {
            uint uPending, i, uEnergy, uSampleNum, uNumTraces, uTraceIndex;

            float fTempVal;
            // Traces at or above hi-limit times the TDR energy are skipped, and their
            // m_uDARTEnergy slot keeps its earlier value.
            float fMax = m_fTDREnergy * m_fPctTDREnergyHiLimit;

            uTraceIndex = 0;

            if (bAllFrames == true)
                uNumTraces = uNumFrames;
            else
                uNumTraces = m_uNumGoodARCTraces;

            for (uSampleNum = 0; uSampleNum < uNumTraces; uSampleNum++)
            {
                if (bAllFrames == false)
                    uTraceIndex = m_uGoodARCTraces[uSampleNum];

                //find traces with low energy (likely to be fault traces)
                if (m_uARCEnergy[uTraceIndex] < fMax)
                {
                    uEnergy = 0;
                    i = 0;
                    uPending = uTraceIndex * uFrameSize;
                    for (; i < uFrameSize; i++)
                    {
                        fTempVal = iARCData[uPending] - fTDRAvgData[i];
                        uEnergy += (uint)(fTempVal * fTempVal);
                        uPending++;
                    }
                    m_uDARTEnergy[uSampleNum] = uEnergy;

                    // The minimum is seeded only when position 0 passes the energy test; otherwise
                    // it starts from the value left by an earlier run.
                    if (uSampleNum == 0)
                        m_uMinDARTEnergy = uEnergy;
                    else
                    {
                        if (uEnergy < m_uMinDARTEnergy)
                            m_uMinDARTEnergy = uEnergy;
                    }
                }
                // In all-frames mode the frame number advances here; otherwise it is taken from
                // the list on each pass.
                if (bAllFrames == true)
                    uTraceIndex++;

                vWait();
            }
        }

        public void vFind_good_ARC_traces(uint uNumTraces)
        {
            // find the all arc traces with in  percentange of the TDR energy

            uint i;
            uint uLoLimit;
            uint uHiLimit;

            // The active count is cleared but the unfiltered count is not, so the caller zeroes it
            // first, as vAnalyze_signal does.
            m_uNumGoodARCTraces = 0;

            // On the vAnalyze_signal path this guard passes, since that path runs only when
            // FilterTraces is off or bSimilarity_calc has just set it false.
            if (Program.s_clsCfg.FilterTraces == false)//if we have filtered there is not point to find these again as they are the same.
            {
                // Example: TDR energy 10000 with limits 0.5 and 1.5 keeps traces with energy 5001
                // to 14999.
                uLoLimit = (uint)(m_fTDREnergy * m_fPctTDREnergyLoLimit);
                uHiLimit = (uint)(m_fTDREnergy * m_fPctTDREnergyHiLimit);

                for (i = 0; i < uNumTraces; i++)
                {
                    if ((m_uARCEnergy[i] < uHiLimit) && (m_uARCEnergy[i] > uLoLimit))
                    {
                        m_uGoodARCEnergy[m_uNumGoodARCTracesUnFiltered] = m_uARCEnergy[i];
                        // Stores the frame number from m_uEnergyTrace, not the loop index.
                        m_uGoodARCTracesUnFiltered[m_uNumGoodARCTracesUnFiltered] = m_uEnergyTrace[i];
                        m_uNumGoodARCTracesUnFiltered++;
                    }
                    vWait();
                }
            }
        }

        public void vFind_good_DART_traces(uint uNumTraces)
        {
            //find the min dart trace. we'll need some cut off for what is a good d
            uint i;
            uint uMinLim;

            // Keeps traces whose DART energy is more than twice the minimum, so a trace whose
            // energy equals the minimum never passes. Example: minimum 400 gives a limit of 800;
            // 900 passes, 800 does not.
            uMinLim = m_uMinDARTEnergy * 2;

            m_uNumGoodDARTTraces = 0;
            // Walks list positions, matching how vCalc_DART_energy indexed m_uDARTEnergy when not
            // in all-frames mode, and maps each back to a frame through m_uGoodARCTraces.
            for (i = 0; i < m_uNumGoodARCTraces; i++)
            {
                if (m_uDARTEnergy[i] > uMinLim)
                {
                    m_uGoodDARTEnergy[m_uNumGoodDARTTraces] = m_uDARTEnergy[i];
                    m_uGoodDARTTraces[m_uNumGoodDARTTraces] = m_uGoodARCTraces[i];
                    m_uNumGoodDARTTraces++;
                }
                vWait();
            }
        }

        /// <summary>
        /// Linear search of the active list; after successful grouping that list holds
        /// averaged-trace positions, so uTrace is matched against those.
        /// </summary>
        public bool bIsEnergyOK(uint uTrace)
        {
            bool bOK = false;

            for (int i = 0; i < m_uNumGoodARCTraces; i++)
            {
                if (uTrace == m_uGoodARCTraces[i])
                {
                    bOK = true;
                    break;
                }
            }
            return bOK;
        }

        /// <summary>
        /// Groups frames whose mean absolute sample difference is below MaxDataPntDiff, then
        /// averages each group of two or more into m_iaGoodArcTraces, largest first. It reads
        /// m_uARCEnergy and m_uDARTEnergy by frame number, as left by the all-frames DART energy
        /// run.
        /// </summary>
        public bool bSimilarity_calc(Int16[] iARCData, uint uiNumFrames, uint uiFrameSize)
        {
            uint uiI, uiJ;
            // Energy floor for a compared frame, as a fraction of the TDR energy.
            uint uiEnergyDataPnts = (uint)(m_fTDREnergy * Program.s_clsCfg.MinARCPctTDREnergy);
            uint uiDiff;
            uint uiTemp;
            uint uiG;
            uint uiBasePoint;

            int i, j;
            bool bChecking;
            bool bRetVal;

            //to set all the similarity group nos of all the frames to 0
            for(i=0;i<uiNumFrames;i++)
            {
                m_uiaTraceGroupNum[i] = 0; 
                m_uiaNumTracesPerGrp[i] = 0;
            }
                
            //set the first frame to group 1
            m_uiCurrentGroup = 1;
            // Frame 0 opens group 1; each later frame not already claimed by a group opens the
            // next number.
            m_uiaTraceGroupNum[0] = m_uiCurrentGroup;
            //For each frame, create a table of sum of squares of diffs between points in frames
            for (uiI = 0; uiI < uiNumFrames; uiI++)
            {
                // Rows are reallocated on each call; at 1024 entries they cap uiNumFrames at 1024.
                m_uiaSimilarity[uiI] = new uint[1024];
            }

            for (uiI = 0; uiI < uiNumFrames; uiI++)
            {
                uint uiSimilarReadings = 0;
                bool bCalcReq;

                //find the pointer to the similarity table;
                {
                    uint[] uiSimilarity;
                    uint uiTempVar;
                    uint uiComparePoint;

                    uiDiff = 0;
                    //if the current trace doesnt have any similar trace,
                    //don't calc similarity
                    //if first frame or if group is still unassigned then calc similarity 
                    if (uiI != 0)
                    {
                        // Frames already claimed are not used as bases, so each group is anchored
                        // on the frame that opened it.
                        if (m_uiaTraceGroupNum[uiI] != 0)
                            bCalcReq = false;
                        else
                        {
                            m_uiaTraceGroupNum[uiI] = ++m_uiCurrentGroup;
                            bCalcReq = true;
                        }
                    }
                    else
                        bCalcReq = true;
                        
                    if (bCalcReq == true)
                    {
                        uiBasePoint = (uiI * uiFrameSize);
                        uiSimilarity = m_uiaSimilarity[uiI];

                        for (uiJ = 0; uiJ < uiNumFrames; uiJ++)
                        {
                            if (uiJ != uiI)
                            {
                                // A compared frame failing either floor, ARC energy or DART energy
                                // below 1000, gets 100000 and clears the base frame's own group;
                                // frames already given that group keep it, and the counter is not
                                // rolled back.
                                if ((m_uARCEnergy[uiJ] < uiEnergyDataPnts) || (m_uDARTEnergy[uiJ] < 1000))
                                {
                                    uiSimilarity[uiJ] = 100000;
                                    //erroneous bat connections resulting into error in tdr data. In this case group number of 
                                    //the trace with too low an energy would not have been determined. yet it will still be the first trace in 
                                    //the group as it is the first spike when the new connections are made hence it needs reset
                                    m_uiaTraceGroupNum[uiI] = 0;
                                }
                                else
                                {
                                    uiDiff = 0;

                                    uiComparePoint = (uiJ * uiFrameSize);


                                    for (uiTempVar = 0; uiTempVar < uiFrameSize; uiTempVar++)
                                    {
                                        // Example: frame size 4 with differences 3, 5, 0, 4 sums
                                        // to 12, and 12 / 4 = 3 counts as similar when
                                        // MaxDataPntDiff is above 3; the division truncates.
                                        uiDiff += (uint)Math.Abs(iARCData[uiBasePoint + uiTempVar] - iARCData[uiComparePoint + uiTempVar]);
                                    }
                                    uiSimilarity[uiJ] = uiDiff / uiFrameSize;

                                    if (uiSimilarity[uiJ] < Program.s_clsCfg.MaxDataPntDiff)
                                    {
                                        // A frame keeps the first group that claims it; later
                                        // bases cannot move it.
                                        uiSimilarReadings++;
                                        //assign the group no to the trace that is similar to this trace
                                        if (m_uiaTraceGroupNum[uiJ] == 0)
                                            m_uiaTraceGroupNum[uiJ] = m_uiCurrentGroup;
                                    }
                                }
                            }
                            else //similarity between the trace and itself
                            { uiSimilarity[uiJ] = 0; }
                        }
                    }
                    // Stays 0 for frames skipped as bases.
                    m_uiaSimilarTo[uiI] = uiSimilarReadings;
                }
                vWait();
            }

            uint x, y;

            //Sort so get the largest group of traces that look similar

            //find out the number of traces for each group
            {
                // Counts members per group; index 0, for unassigned frames, stays at 0.
                for (y = 1; y <= m_uiCurrentGroup; y++)
                {
                    for (x = 0; x < uiNumFrames; x++)
                    {
                        {
                            if (m_uiaTraceGroupNum[x] == y)
                                m_uiaNumTracesPerGrp[y] += 1;
                        }
                    }
                }
            }				
				
            // Maps sorted position to group number; it starts as identity and is swapped together
            // with the counts.
            uint[] iTempGrpNum = new uint[m_uiCurrentGroup +1];

            //create a pointer for sorting the group no
            for (y = 0; y <= m_uiCurrentGroup; y++)
            {
                iTempGrpNum[y] = y;
            }
            //bubble sort the groups based on number of traces per group
            bChecking = false;
            // Bubble sort, descending by member count. Index 0 takes part with a count of 0, so
            // the last position ends with a count of 0 and the loops below, which stop before
            // m_uiCurrentGroup, lose no group with members.
            do
            {
                bChecking = false;
                for(i=0; i < m_uiCurrentGroup; i++)
                {
                    if ((i + 1 < m_uiaNumTracesPerGrp.Length) && (i + 1 < iTempGrpNum.Length) && (m_uiaNumTracesPerGrp[i] < m_uiaNumTracesPerGrp[i+1]))
                    {
                        uiG = iTempGrpNum[i];
                        iTempGrpNum[i] = iTempGrpNum[i + 1];
                        iTempGrpNum[i + 1] = uiG;
                
                        uiTemp = m_uiaNumTracesPerGrp[i];
                        m_uiaNumTracesPerGrp[i] = m_uiaNumTracesPerGrp[i+1];
                        m_uiaNumTracesPerGrp[i+1] = uiTemp;

                        bChecking = true;
                    }
                }
            } while (bChecking == true);

            //the above bit of code sort us the traces in descendiong order

            //copy the valid ARC traces to memory
            //find the number of valid ARC Traces
            i = 0;
            // After sorting, groups with more than one member fill positions 0 to i - 1.
            for (y = 0; y < m_uiCurrentGroup; y++)
            {
                if (m_uiaNumTracesPerGrp[y] > 1)
                {
                    i++;
                }
            }
            // Single-member groups get no averaged trace.
            m_iaGoodArcTraces = new int[i][];
            for (y = 0; y < i; y++)
            {
                m_iaGoodArcTraces[y] = new int[uiFrameSize];
            }


            m_uiNumGoodARCTraces = (uint)i;
            m_uNumGoodARCTracesFiltered = 0;

            //sum up the traces for largest group
            //then divide the sum by noofmembers for average in that group

            y = 0;
            uint uiTempy = 0;
            {
                // Each kept group's frames are summed sample by sample through the
                // position-to-group map, then divided by the member count. Example: two frames
                // with 3 and 4 at a point average to 7 / 2 = 3.
                for (y = 0; y < i; y++)
                {
                    if (m_uiaNumTracesPerGrp[y] > 1)
                    {
                        for (x = 0; x < uiFrameSize; x++)
                        {
                            m_iaGoodArcTraces[uiTempy][x] = 0;
                        }

                        for (x = 0; x < uiNumFrames; x++) 
                        {
                            if (m_uiaTraceGroupNum[x] == iTempGrpNum[y])
                            {
                                uiBasePoint = (x * uiFrameSize);
                                for (j = 0; j < uiFrameSize; j++)
                                {
                                    m_iaGoodArcTraces[uiTempy][j] += iARCData[uiBasePoint];
                                    uiBasePoint++;
                                }
                            }
                        }
                        //calc averages
                        for (j = 0; j < uiFrameSize; j++)
                        {
                            m_iaGoodArcTraces[uiTempy][j] = m_iaGoodArcTraces[uiTempy][j] / (int)m_uiaNumTracesPerGrp[y];
                        }

                        // Set good ARC trace with ARC trace number to the traces that pass the ARC trace energy check
                        m_uGoodARCTracesFiltered[m_uNumGoodARCTracesFiltered] = uiTempy;
                        // The filtered list receives averaged-trace positions 0, 1, 2 and so on,
                        // not frame numbers.
                        m_uNumGoodARCTracesFiltered++;
                        uiTempy++;
                    }
                    else
                        break;
                }
            }

            //find out the again, since we will not enter graphing in the big groups
            //incase no groups were formed due to minimum datapoints for comaparison
            if (m_uNumGoodARCTracesFiltered == 0)
            {
                y = 0;
                uiTempy = 0;
                for (y = 0; y < m_uiNumGoodARCTraces; y++)
                {
                    if (m_uiaNumTracesPerGrp[y] > 1)
                    {
                        m_uGoodARCTracesFiltered[m_uNumGoodARCTracesFiltered] = uiTempy;
                        m_uNumGoodARCTracesFiltered++;
                        uiTempy++;
                    }
                }
            }
            // The result also switches the shared FilterTraces setting, which gates
            // vFind_good_ARC_traces and the averaged-trace path of vCalc_DART.
            if (m_uNumGoodARCTracesFiltered == 0)
            {
                Program.s_clsCfg.FilterTraces = false;
                bRetVal = false;
            }
            else
            {
                Program.s_clsCfg.FilterTraces = true;
                bRetVal = true;
            }

            return bRetVal;
        }


        /// <summary>
        /// Runs nothing outside ARC mode; without ARC data only the TDR energy is computed.
        /// </summary>
        public void vAnalyze_signal()
        {
            bool bRetVal = false;

            if (Program.s_eMode == eMode.M_ARC)
            {
                // Counts are cleared so the lists built below start empty.
                m_uNumGoodARCTraces = 0;
                m_uNumGoodARCTracesFiltered = 0;
                m_uNumGoodARCTracesUnFiltered = 0;

                // do ARC energy calcs first since we'll need this to cut down our trace averaging 

                vCalc_energy(0);
                if (Program.s_clsData.m_bHaveARC == true)
                {
                    vCalc_energy(1);

                    if (Program.s_clsCfg.AutoFaultLoc || Program.s_clsCfg.FilterTraces)
                    {
                        // The all-frames run has to come first, because bSimilarity_calc reads
                        // DART energy by frame number for its 1000 floor.
                        vCalc_DART_energy(Program.s_clsData.ARCData, Program.s_clsData.m_farrARCTDRAvg, Program.s_clsData.NumFrames, Program.s_clsData.FrameSize, true);

                        //so that we try to repeat similarity calcs to get tighter bunches
                        if (bSimilarity_calc(Program.s_clsData.ARCData, Program.s_clsData.NumFrames, Program.s_clsData.FrameSize) == true)
                        {
                            // The good list now refers to the filtered array itself, so it holds
                            // averaged-trace positions.
                            m_uGoodARCTraces = m_uGoodARCTracesFiltered;
                            m_uNumGoodARCTraces = m_uNumGoodARCTracesFiltered;
                        }
                        else
                            bRetVal = true;
                    }
                    else
                        bRetVal = true;

                    // Fallback: keep frames inside the TDR energy window, recompute DART energy
                    // for those, then apply the twice-minimum cut.
                    if (bRetVal == true)
                    {
                        vFind_good_ARC_traces(Program.s_clsData.NumFrames);
                        m_uGoodARCTraces = m_uGoodARCTracesUnFiltered;
                        m_uNumGoodARCTraces = m_uNumGoodARCTracesUnFiltered;
                        // now we'll find out which of the traces are good dart traces
                        vCalc_DART_energy(Program.s_clsData.ARCData, Program.s_clsData.m_farrARCTDRAvg, Program.s_clsData.NumFrames, Program.s_clsData.FrameSize, false);
                        vFind_good_DART_traces(Program.s_clsData.NumFrames);
                    }
                    // now we'll calculate the DART using unaveraged tdr data.

                    vCalc_DART();
                }
            }
        }

        /// <summary>
        /// ARC mode only: type 0 measures the averaged TDR trace over one frame; any other type
        /// clears the ARC buffers and measures every frame in order, so each m_uARCEnergy index
        /// equals the frame number.
        /// </summary>
        public void vCalc_energy(int iCurveType)
        {
            if (Program.s_eMode == eMode.M_ARC)
            {
                if (iCurveType == 0)
                {
                    vInit_energy(iCurveType);
                    vCalc_TDR_energy(Program.s_clsData.fTDRAvg(0), Program.s_clsData.FrameSize);
                }
                else
                {
                    vInit_energy(1);
                    for (uint i = 0; i < Program.s_clsData.NumFrames; i++)
                    {
                        vCalc_ARC_energy(Program.s_clsData.ARCData, i, Program.s_clsData.FrameSize);
                        vWait();
                    }
                }
            }
        }

        public void vCalc_DART()
        {
            uint uTraceIndex = 0;
            uint uDataIndex = 0;
            uint i;
            uint uiDartIndex = 0;

            try
            {
                if (Program.s_eMode == eMode.M_ARC)
                {
                    // Sets the data flag and replaces the shared DART buffer with 131072 zeroed
                    // floats before filling it.
                    Program.s_clsData.HaveDARTData = true;

                    Program.s_clsData.m_farrDART = new float[131072];

                    uiDartIndex = 0;
                    // Without groups the fallback frames are shown as captured, so their DART is
                    // the all-frames one, as in clsData.eReadDataFrame.
                    if ((Program.s_clsCfg.FilterTraces || Program.s_clsCfg.AutoFaultLoc) && (m_uiNumGoodARCTraces > 0))
                    {
                        // Averaged group traces are laid end to end, each minus the averaged TDR
                        // trace. Example: frame size 512 with three groups fills positions 0 to
                        // 1535; copying stops at the buffer end.
                        for (uTraceIndex = 0; (uTraceIndex < m_uNumGoodARCTraces) && (uTraceIndex < m_iaGoodArcTraces.Length); uTraceIndex++)
                        {
                            uint uiNumLoops = Math.Min((uint)m_iaGoodArcTraces[uTraceIndex].Length, Program.s_clsData.FrameSize);
                            for (uDataIndex = 0; (uDataIndex < uiNumLoops) && (uiDartIndex < Program.s_clsData.m_farrDART.Length); uDataIndex++, uiDartIndex++)
                            {
                                Program.s_clsData.m_farrDART[uiDartIndex] = m_iaGoodArcTraces[uTraceIndex][uDataIndex] - Program.s_clsData.m_farrARCTDRAvg[uDataIndex];
                            }
                        }
                    }
                    else
                    {
                        for (uTraceIndex = 0; uTraceIndex < Program.s_clsData.NumFrames; uTraceIndex++)
                        {
                            uint uiNumLoops = Math.Min((uint)Program.s_clsData.m_farrDART.Length, (uint)Program.s_clsData.ARCData.Length);
                            i = 0;
                            // Each frame's difference goes to the same offset the frame has in the
                            // ARC buffer, capped at the shorter of the two buffers.
                            uDataIndex = uTraceIndex * Program.s_clsData.FrameSize;
                            for (; (i < Program.s_clsData.FrameSize) && (uDataIndex < uiNumLoops); uDataIndex++, i++)
                            {
                                Program.s_clsData.m_farrDART[uDataIndex] = Program.s_clsData.ARCData[uDataIndex] - Program.s_clsData.m_farrARCTDRAvg[i];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Collects the loop indices and array sizes into the error text, shows it in a
                // message box and does not rethrow.
                string sMsg = ex.Message;
                sMsg += "uTraceIndex: " + uTraceIndex.ToString() + ", m_uNumGoodARCTraces: " + m_uNumGoodARCTraces.ToString();
                sMsg += "\nuDataIndex: " + uDataIndex.ToString() + ", m_iaGoodArcTraces.length: " + m_iaGoodArcTraces.Length.ToString() + ", m_iaGoodArcTraces[].lengh: " + m_iaGoodArcTraces[0].Length.ToString();
                sMsg += "\nuiDartIndex: " + uiDartIndex.ToString() + ", m_farrDART.length: " + Program.s_clsData.m_farrDART.ToString();
                Program.eShowMsgBox(sMsg, MMsgBox.eMsgType.ERROR, MMsgBox.eButtons.OK);
            }
        }

        /// <summary>
        /// When enabled, sleeps 1 ms and processes pending window messages so progress can be
        /// drawn; UI event handlers can therefore run between loop iterations while the analysis
        /// fields are only partly updated.
        /// </summary>
        private void vWait()
        {
            if (m_bDisplayWaitForAnalyzing)
            {
                Thread.Sleep(c_iDelayForProgressUpdate);
                Application.DoEvents();
            }
        }
        #endregion
    }
}
