/*
 * Declares an annotation size enum and a struct pairing two integers with a description text.
 */
namespace GraphCtrl
{   
    public enum eAnnotationSize
    {
        NORMAL,
        SMALL
    }

    public struct structAnnotation
    {
        public int iCurveNum;
        public int iDataPntIndex;
        public string strDescription;
    };
}
