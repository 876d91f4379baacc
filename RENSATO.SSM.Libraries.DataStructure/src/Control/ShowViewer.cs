namespace RENSATO.SSM.Libraries.DataStructure.Control
{
    using System;

    // Viewer 종류
    [Serializable]
    public class ShowViewer : BaseCommand
    {
        // 멤버 변수 - Public Method
        public MAN_TYPE                             m_nManType      ;
        /// <summary>
        /// A new instance has m_bShow false and m_nManType at enum value 0.
        /// </summary>
        public bool                                 m_bShow         ;

        // 생성자 - Public Method
        public ShowViewer()
        {

        }
    }
}
