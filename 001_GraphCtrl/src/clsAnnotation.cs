using System;
using System.Collections;

namespace GraphCtrl
{
    /// <summary>
    /// Stores the annotation markers of one graph, one list per curve, keyed by curve and
    /// unzoomed data point index. Bad curve numbers give false instead of throwing, because
    /// bGet_next runs inside OnPaint.
    /// </summary>
    public class clsAnnotation
    {
        private ArrayList[] m_alAnnotations;

        public clsAnnotation()
        {
            m_alAnnotations = new ArrayList[GraphCtrl.MAXCURVES];
            for (int i = 0; i < m_alAnnotations.Length; i++)
            {
                m_alAnnotations[i] = new ArrayList();
            }
        }
        //--------------------------------
        /// <summary>
        /// Removes every annotation of every curve.
        /// </summary>
        public void vClear_all()
        {
            for (int i = 0; i < m_alAnnotations.Length; i++)
            {
                m_alAnnotations[i].Clear();
            }
        }
        //--------------------------------
        /// <summary>
        /// Appends an annotation; false when the curve is bad or the point already has one
        /// (bChange replaces a description).
        /// </summary>
        public bool bAdd(int iCurve, int iDataPnt, string strDescription)
        {
            if (!bValid_curve(iCurve) || iFind(iCurve, iDataPnt) >= 0)
            {
                return false;
            }
            structAnnotation st = new structAnnotation();
            st.iCurveNum = iCurve;
            st.iDataPntIndex = iDataPnt;
            st.strDescription = (strDescription == null) ? "" : strDescription;
            m_alAnnotations[iCurve].Add(st);
            return true;
        }
        //--------------------------------
        /// <summary>
        /// Iterator: the caller starts with iIndex 0 and calls again until false; each true
        /// returns the next annotation of the curve in insertion order.
        /// </summary>
        public bool bGet_next(int iCurve, ref int iIndex, out structAnnotation stResult)
        {
            if (bValid_curve(iCurve) && iIndex >= 0 && iIndex < m_alAnnotations[iCurve].Count)
            {
                stResult = (structAnnotation)m_alAnnotations[iCurve][iIndex];
                iIndex++;
                return true;
            }
            stResult = default(structAnnotation);
            return false;
        }
        //--------------------------------
        public bool bFind(int iCurve, int iDataPnt, out structAnnotation stResult)
        {
            int iPos = iFind(iCurve, iDataPnt);
            if (iPos < 0)
            {
                stResult = default(structAnnotation);
                return false;
            }
            stResult = (structAnnotation)m_alAnnotations[iCurve][iPos];
            return true;
        }
        //--------------------------------
        /// <summary>
        /// Replaces the description of an existing annotation; does not add one.
        /// </summary>
        public bool bChange(int iCurve, int iDataPnt, string strDescription)
        {
            int iPos = iFind(iCurve, iDataPnt);
            if (iPos < 0)
            {
                return false;
            }
            structAnnotation st = (structAnnotation)m_alAnnotations[iCurve][iPos];
            st.strDescription = (strDescription == null) ? "" : strDescription;
            m_alAnnotations[iCurve][iPos] = st;
            return true;
        }
        //--------------------------------
        public bool bDelete(int iCurve, int iDataPnt)
        {
            int iPos = iFind(iCurve, iDataPnt);
            if (iPos < 0)
            {
                return false;
            }
            m_alAnnotations[iCurve].RemoveAt(iPos);
            return true;
        }
        //--------------------------------
        private bool bValid_curve(int iCurve)
        {
            return iCurve >= 0 && iCurve < m_alAnnotations.Length;
        }
        //--------------------------------
        /// <summary>
        /// Position of the annotation in the curve's list, -1 when absent or the curve is bad.
        /// </summary>
        private int iFind(int iCurve, int iDataPnt)
        {
            if (bValid_curve(iCurve))
            {
                for (int i = 0; i < m_alAnnotations[iCurve].Count; i++)
                {
                    if (((structAnnotation)m_alAnnotations[iCurve][i]).iDataPntIndex == iDataPnt)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
