namespace BELDATIX.Assets {
    /// <summary>
    /// Built-in release notes, one string per release keyed "Release" plus the release date.
    /// </summary>
    public class ReleaseNotes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal ReleaseNotes() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("BELDATIX.Assets.ReleaseNotes", typeof(ReleaseNotes).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
