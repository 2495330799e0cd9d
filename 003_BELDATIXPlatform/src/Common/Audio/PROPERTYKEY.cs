namespace BELDATIX.Platform.Common.Audio
{
    /// <summary>
    /// Identifies a device property by its format Id together with its property Id.
    /// </summary>
    public struct PROPERTYKEY
    {
        /// <summary>
        /// 屬性鍵的格式識別碼 (Format ID, fmtId)
        /// </summary>
        public Guid FmtId;

        /// <summary>
        /// 屬性鍵的個別 ID (Property ID, pid)
        /// </summary>
        public int Pid;

        /// <summary>
        /// 覆寫預設的 Equals 方法，實現基於內容的相等性比較。
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PROPERTYKEY)
            {
                PROPERTYKEY key = (PROPERTYKEY)obj;
                // Equal only when both FmtId and Pid match.
                return key.FmtId.Equals(this.FmtId) && key.Pid == this.Pid;
            }
            // Any object that is not a PROPERTYKEY falls back to the base comparison.
            return base.Equals(obj);
        }

        /// <summary>
        /// 使用結構體預設的雜湊碼。
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
