/*
 * Holds one key string and one value string as a plain, settable pair; both stay null until
 * assigned.
 */
namespace RENSATO.SSM.Libraries.DataStructure
{
    public class ExtraLogKeyValue
    {
        #region | Constructor |
        /// <summary>
        /// Creates an empty pair; callers set Key and Value afterwards.
        /// </summary>
        public ExtraLogKeyValue()
        {
        }

        #endregion

        #region | Property |
        /// <summary>
        /// Key
        /// </summary>
        public string Key
        {
            get;
            set;
        }

        /// <summary>
        /// value
        /// </summary>
        public string Value
        {
            get;
            set;
        }
        #endregion


    }
}
