/*
 * Extends Hypervisor with three flags and a type string, each backed by a private field. Every
 * setter returns early when the new value equals the stored one; otherwise it stores the value and
 * calls the inherited RaisePropertyChanged with the property's name. RaisePropertyChanged is
 * therefore called only for actual changes.
 */
namespace ManagementServer.ViewModel.Virtualization
{
    using ManagementServer.ManagementService;

    public class HyperVisor : Hypervisor
    {
        /// <summary>
        /// These fields start as false and null, and this class writes them only through the
        /// property setters below.
        /// </summary>
        bool isHyperV;
        bool isLocal;
        bool isSelected;
        string type;
        public bool IsHyperV
        {
            get
            {
                return this.isHyperV;
            }
            set
            {
                if (this.isHyperV == value)
                {
                    return;
                }
                this.isHyperV = value;

                this.RaisePropertyChanged("IsHyperV");
            }
        }
        public bool IsLocal
        {
            get
            {
                return this.isLocal;
            }
            set
            {
                if (this.isLocal == value)
                {
                    return;
                }
                this.isLocal = value;
                this.RaisePropertyChanged("IsLocal");
            }
        }
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }
                this.isSelected = value;

                this.RaisePropertyChanged("IsSelected");
            }
        }
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                // string.Equals treats two nulls as equal, so setting null over null raises
                // nothing. The comparison is ordinal and case-sensitive.
                if (string.Equals(this.type ,value) )
                {
                    return;
                }
                this.type = value;
                this.RaisePropertyChanged("Type");

            }
        }
    }
}
