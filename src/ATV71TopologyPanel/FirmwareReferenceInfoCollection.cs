/*
 * Root object of the firmware-to-reference XML mapping. It holds a list of firmware entries, which
 * the constructor creates empty so a new instance never has a null list, plus a default selected
 * firmware string.
 */
using System.Collections.Generic;
using System;

namespace ATV71TopologyPanel
{
    /// <summary>
    /// Container POJO class  for ReferenceInfo collection
    /// </summary>
    [Serializable]
    public class FirmwareReferenceInfoCollection
    {
        public FirmwareReferenceInfoCollection()
        {
            FirmWareReferenceInfoCollObj = new List<FirmWareReferenceInfo>();
        }

        public List<FirmWareReferenceInfo> FirmWareReferenceInfoCollObj
        {
            get;
            set;
        }

        public string DefaultSelectedFirmWare
        {
            get;
            set;
        }
    }
}
