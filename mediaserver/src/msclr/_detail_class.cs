namespace msclr
{
    struct _detail_class
    {
        /// <summary>
        /// _safe_true is non-null and _safe_false is null, so the two are told apart by null, not
        /// by string content.
        /// </summary>
        public static string _safe_true = _detail_class.dummy_struct.dummy_string;
        public static string _safe_false = null;

        /// <summary>
        /// Dummy struct used for forcing explicit instantiation of the template
        /// </summary>
        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}
