using System;

namespace Torrimex.Toolkit.ExceptionManagement
{
    public static class ExceptionManager
    {
        public static void Publish(Exception ex) { }
    }
}
