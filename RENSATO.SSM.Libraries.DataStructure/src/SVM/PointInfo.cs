/*
 * Serializable integer point; the parameterless constructor gives the origin (0, 0), and the other
 * sets X and Y directly.
 */
using System;

namespace RENSATO.SSM.Libraries.DataStructure.SVM
{
    [Serializable]
    public class PointInfo : BaseObj
    {
        public int X;
        public int Y;

        public PointInfo()
        {
            X = 0;
            Y = 0;
        }
        public PointInfo(int _X, int _Y)
        {
            X = _X;
            Y = _Y;
        }
    }    
}
