// Stand-in for the server's route edit leases: with a single node every lease is granted and no other node edits.
namespace Torrimex.Obdatra.SharedLocalModules
{
    public class LeaseHandler
    {
        public bool IsOtherEditingSelectedRoute()
        {
            return false;
        }

        public bool OtherHoldsEditLease()
        {
            return false;
        }

        public bool RequestEditLease()
        {
            return true;
        }

        public void CancelEditLease() { }
    }
}
