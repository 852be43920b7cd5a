using System;

namespace Torrimex.Obdatra.SharedLocalModules
{
    public enum RenamingResult
    {
        ErrorDuplicateName,
        DuplicatedName
    }
}
