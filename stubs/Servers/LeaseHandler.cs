using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public class LeaseHandler
    {
        public bool IsOtherEditingSelectedRoute() { throw new NotImplementedException(); }
        public bool OtherHoldsEditLease() { throw new NotImplementedException(); }
        public bool RequestEditLease() { throw new NotImplementedException(); }
        public void CancelEditLease() { }
    }
}
