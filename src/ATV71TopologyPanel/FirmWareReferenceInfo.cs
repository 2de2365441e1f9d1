using System.Collections.Generic;
using System.Xml.Serialization;
using System;

namespace ATV71TopologyPanel
{
    /// <summary>
    /// POJO class of ReferenceInfo for mapping firmware version to a list referenceinfo 
    /// </summary>
    [Serializable]
    public class FirmWareReferenceInfo
    {
        /// <summary>
        /// Starts with an empty list so ReferenceInfoCollection is not null after construction.
        /// </summary>
        public FirmWareReferenceInfo()
        {
            ReferenceInfoCollection = new List<ReferenceInfo>();
        }

        public List<ReferenceInfo> ReferenceInfoCollection
        {
            get;
            set;
        }

        /// <summary>
        /// May hold several versions separated by '|', which ReferenceFilterUtility splits.
        /// </summary>
        public string FirmWareVersion
        {
            get;
            set;
        }
    }

    /// <summary>
    /// POJO class of ReferenceInfo for reference mapping to volatge and power  size
    /// </summary>
    [Serializable]
    public class ReferenceInfo
    {
        public string Reference
        {
            get;
            set;
        }

        public string Voltage
        {
            get;
            set;
        }

        public string Power
        {
            get;
            set;
        }

        public override bool Equals(object obj)
        {
            ReferenceInfo compareInfo = null;
         
            if(obj!=null)
            {
                compareInfo = obj as ReferenceInfo;
            }
           
            return  (compareInfo != null &&
                    !String.IsNullOrEmpty(compareInfo.Reference) &&
                    Reference.Equals(compareInfo.Reference));
        }
    }
}
