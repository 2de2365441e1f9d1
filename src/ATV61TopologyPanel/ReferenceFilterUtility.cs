/*
 * Loads an XML mapping of firmware versions to drive references, each with a power and a voltage
 * value, and derives from it the firmware, power and voltage choice lists and the references each
 * filter allows. LoadReferenceDependancies must succeed first, because the populate methods read
 * FirmWareReferenceInfoMapping without a null check. PopulateReferenceDependancies picks the
 * references for one firmware, puts a shared 'All..' wildcard entry in front, and fills two
 * dictionaries keyed by power and by voltage. The GetFilteredReference methods read those
 * dictionaries, so they must run after it. A firmware version string may list several versions
 * separated by '|', and the listing and matching code splits them apart.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;
using ATV71TopologyPanel;

namespace ATV61TopologyPanel
{
    public class ReferenceFilterUtility
    {
        /// <summary>
        /// Wildcard text used as the reference, power and voltage of the default entry and as the
        /// first firmware choice. It is compared as a string value throughout.
        /// </summary>
        private const string DEFAULT_ALL = "All..";
        
        private FirmwareReferenceInfoCollection _firmWareReferenceInfoMapping;
        /// <summary>
        /// Maps a power value to the references with that power. It is cleared and rebuilt by each
        /// PopulateReferenceDependancies call, and every bucket starts with the wildcard entry.
        /// </summary>
        private Dictionary<string, List<ReferenceInfo> > powerDependeciesDict;
        /// <summary>
        /// Same as powerDependeciesDict, but keyed by voltage.
        /// </summary>
        private Dictionary<string, List<ReferenceInfo> > voltageDependeciesDict;
        private List<string> firmWareVersions;
        /// <summary>
        /// Reference name to entry, used to skip repeated names when every firmware's references
        /// are merged.
        /// </summary>
        private Dictionary<string, ReferenceInfo> referenceDict;
        private ReferenceInfo _referenceInfoDefault = null;

        public FirmwareReferenceInfoCollection FirmWareReferenceInfoMapping
        {
            get
            {
                return _firmWareReferenceInfoMapping;
            }
            set
            {
                _firmWareReferenceInfoMapping = value;
            }
        }

        /// <summary>
        /// Created lazily once and then reused, so the same object goes into every reference list
        /// and bucket. List Contains finds it through ReferenceInfo.Equals, which compares only
        /// Reference.
        /// </summary>
        private ReferenceInfo ReferenceInfoDefault
        {
            get
            {
                if(_referenceInfoDefault==null)
                {
                    //Create a default  Reference info to be included in all voltage and power options
                    _referenceInfoDefault =  new ReferenceInfo();
                    _referenceInfoDefault.Reference = DEFAULT_ALL;
                    _referenceInfoDefault.Power = DEFAULT_ALL;
                    _referenceInfoDefault.Voltage = DEFAULT_ALL;
                }
                return _referenceInfoDefault;
            }
            set
            {
                _referenceInfoDefault = value;
            }
        }

        /// <summary>
        /// Returns true only when the file exists and deserializes, read as UTF-8, to a non-null
        /// FirmwareReferenceInfoCollection. A missing file, a null result or any exception, such as
        /// bad XML or an IO error, returns false.
        /// </summary>
        public bool LoadReferenceDependancies(string xmlFilePath)
        {
            bool success = false;
            try
            {
                if (File.Exists(xmlFilePath))
                {
                    XmlSerializer reader =
                         new XmlSerializer(typeof(FirmwareReferenceInfoCollection));
                    using (StreamReader file = new StreamReader(xmlFilePath, Encoding.UTF8))
                    {
                        FirmWareReferenceInfoMapping = reader.Deserialize(file) as FirmwareReferenceInfoCollection;
                    }

                    if(FirmWareReferenceInfoMapping!=null)
                    {
                        success = true;
                    }
                }
                
                return success;
            }
            catch (Exception)
            {
                return success;
            }
        }

       /// <summary>
       /// Appends to the caller's list rather than clearing it. The wildcard is added only if it is
       /// missing, then every version from the mapping, with '|' lists split: 'V1|V2' adds V1 and
       /// V2. Versions are not checked for repeats.
       /// </summary>
       public void PoplulateFirmwareVersions(ref List<string> firmwareVersionsList)
        {
            if(!firmwareVersionsList.Contains(DEFAULT_ALL))
            {
                firmwareVersionsList.Add(DEFAULT_ALL);
            }

            foreach (FirmWareReferenceInfo refInfo in FirmWareReferenceInfoMapping.FirmWareReferenceInfoCollObj)
            {
                if(refInfo.FirmWareVersion.Contains("|"))
                {
                    string[] firmwares = refInfo.FirmWareVersion.Split('|');

                    //If there is '|' in firmwareVersion entries, split those versions and add to list.
                    for (int counter = 0; counter < firmwares.Length; counter++ )
                    {
                        firmwareVersionsList.Add(firmwares[counter]);
                    }
                }
                else
                {
                    firmwareVersionsList.Add(refInfo.FirmWareVersion);
                }
            }
        }

        /// <summary>
        /// Clears both dictionaries and the power and voltage lists, creating any that are null. It
        /// then sets refInfoList to the references of the first mapping entry whose version equals
        /// selectedFirmware or lists it among its '|'-separated versions. The matched list is the
        /// mapping's own list, so the wildcard insert below changes the mapping itself.
        /// </summary>
        public void PopulateReferenceDependancies(string selectedFirmware, ref List<ReferenceInfo> refInfoList,ref List<string> powerList, ref List<string> voltageList)
        {
            //Reset all contents
            if (powerDependeciesDict == null)
            {
                powerDependeciesDict = new Dictionary<string, List<ReferenceInfo>>();
            }
            else
            {
                powerDependeciesDict.Clear();
            }
            
            if (voltageDependeciesDict == null)
            {
                voltageDependeciesDict = new Dictionary<string, List<ReferenceInfo>>();
            }
            else
            {
                voltageDependeciesDict.Clear();
            }

            if (powerList == null)
            {
                powerList = new List<string>();
            }
            else
            {
                powerList.Clear();
            }

            if (voltageList == null)
            {
                voltageList = new List<string>();
            }
            else
            {
                voltageList.Clear();
            }


            //Find the reference List for the selected firmware
            foreach (FirmWareReferenceInfo fwReferenceInfo in FirmWareReferenceInfoMapping.FirmWareReferenceInfoCollObj)
            {
                // Recreated on every pass, so the merge below starts from the empty dictionary
                // made on the last pass.
                referenceDict = new Dictionary<string, ReferenceInfo>();

                //Exact firmware version case
                if (fwReferenceInfo.FirmWareVersion == selectedFirmware)
                {
                    refInfoList = fwReferenceInfo.ReferenceInfoCollection;
                    break;
                }
                //'|' seperated firmware version case
                else if (fwReferenceInfo.FirmWareVersion.Contains("|") &&
                    Array.IndexOf(fwReferenceInfo.FirmWareVersion.Split('|'), selectedFirmware) >= 0)
                {
                    refInfoList = fwReferenceInfo.ReferenceInfoCollection;
                    break;
                }
            }

            //If no firmware matches, combine all reference ifno as we must allow any firmnware with any reference
            if(refInfoList == null)
            {
                // Reached only when no version matched and refInfoList is still null; a non-null
                // list passed in by the caller is kept as is. Every firmware's references are
                // taken once each by Reference name, and wildcard entries are skipped.
                refInfoList = new List<ReferenceInfo>();

                foreach (FirmWareReferenceInfo fwReferenceInfo in FirmWareReferenceInfoMapping.FirmWareReferenceInfoCollObj)
                {
                    List<ReferenceInfo> refInfoCollection = fwReferenceInfo.ReferenceInfoCollection;
                    foreach (ReferenceInfo refInfo in refInfoCollection)
                    {
                        if (refInfo.Reference != DEFAULT_ALL && !referenceDict.ContainsKey(refInfo.Reference))
                        {
                            refInfoList.Add(refInfo);
                            referenceDict.Add(refInfo.Reference, refInfo);
                        }
                    }
                }
            }
            
            // Because Equals compares Reference, any entry named 'All..' already in the list
            // prevents a second insert. A matched mapping list therefore keeps a single wildcard
            // at index 0 across calls.
            if(refInfoList !=null && !refInfoList.Contains(ReferenceInfoDefault))
            {
                refInfoList.Insert(0,ReferenceInfoDefault);
            }
            
            //Populate Power and Voltage Dependency list
            PopulateVolateAndPowerMappingList(refInfoList, ref powerList, ref voltageList);

        }
        
        /// <summary>
        /// Groups refInfoList by power and by voltage. A new bucket starts with the wildcard,
        /// followed by the entry unless its own value is the wildcard; later entries with the same
        /// value are appended. Example: [wildcard, A(P1,V1), B(P1,V2)] gives power 'All..' -&gt;
        /// [wildcard] and P1 -&gt; [wildcard, A, B], and voltage V1 -&gt; [wildcard, A] and V2
        /// -&gt; [wildcard, B]. The dictionary keys then fill the power and voltage lists, with
        /// each value once.
        /// </summary>
        private void PopulateVolateAndPowerMappingList(List<ReferenceInfo> refInfoList, 
                                    ref List<string> powerList, ref List<string> voltageList)
        {
            //Build dependencies dictionary of power and voltage purely based on actual ref names
            //WITHOUT 'All' wildchar
            if (refInfoList != null)
            {
                //List will always contain a referenceinfo structure with Power and Control as 'All'(Wildchar).
                List<ReferenceInfo> futreReferences, combinedFutreReferences;
                
                foreach (ReferenceInfo refInfo in refInfoList)
                {
                    //Create power to reference collection mapping for all references including 'ALL' Wildchar reference
                    if (!powerDependeciesDict.ContainsKey(refInfo.Power))
                    {
                        futreReferences = new List<ReferenceInfo>();
                        futreReferences.Add(ReferenceInfoDefault);

                        //Dont add again if power is DEFAULT_ALL, already added.
                        if(refInfo.Power!=DEFAULT_ALL)
                        {
                            futreReferences.Add(refInfo);
                        }
                        powerDependeciesDict.Add(refInfo.Power, futreReferences);
                    }
                    else
                    {
                        futreReferences = powerDependeciesDict[refInfo.Power];
                        futreReferences.Add(refInfo);
                    }

                    //Create voltage to reference collection mapping for all references including 'All' Wildchar reference
                    if (!voltageDependeciesDict.ContainsKey(refInfo.Voltage))
                    {
                        combinedFutreReferences = new List<ReferenceInfo>();
                        combinedFutreReferences.Add(ReferenceInfoDefault);

                        //Dont add again if Voltage is DEFAULT_ALL, already added.
                        if(refInfo.Voltage!=DEFAULT_ALL)
                        {
                            combinedFutreReferences.Add(refInfo);
                        }

                        voltageDependeciesDict.Add(refInfo.Voltage, combinedFutreReferences);
                    }
                    else
                    {
                        combinedFutreReferences = voltageDependeciesDict[refInfo.Voltage];
                        combinedFutreReferences.Add(refInfo);
                    }
                }

                foreach (string powerEnum in powerDependeciesDict.Keys)
                {
                    powerList.Add(powerEnum);
                }

                foreach (string voltageEnum in voltageDependeciesDict.Keys)
                {
                    voltageList.Add(voltageEnum);
                }
            }
        }

        /// <summary>
        /// selectedVoltage must be a key from the last PopulateReferenceDependancies run, or the
        /// indexer throws KeyNotFoundException. When no narrowing applies, the dictionary's own
        /// bucket list is returned, not a copy.
        /// </summary>
        public List<ReferenceInfo> GetFilteredReferenceForSelectedVoltage(string selectedVoltage, string currentPower)
        {
            List<ReferenceInfo> refList = voltageDependeciesDict[selectedVoltage];
            
            //Return by default List to the calling function, if 'All' is selected as filter for Power
            if(currentPower == DEFAULT_ALL)
            {
                return refList;
            }

            List<ReferenceInfo> filteredList = new List<ReferenceInfo>();

            // Keeps entries whose power equals currentPower or is the wildcard. The wildcard entry
            // heads every bucket, so it always survives.
            foreach (ReferenceInfo refInfo in refList)
            {
                //Adding refinfo which matches with current power or curremt power is 'All' wildcard
                if (refInfo.Power == currentPower || refInfo.Power == DEFAULT_ALL)
                {
                    filteredList.Add(refInfo);
                }
            }

            //If there is some filtered result return it directly else return default list
           if (filteredList.Count > 1)
           {
               // A count above 1 means at least one real match besides the wildcard. Example:
               // bucket V1 = [wildcard, A(P1), C(P2)] with currentPower P2 gives [wildcard, C].
               // With P3 only the wildcard survives, so the whole bucket is returned.
               return filteredList;
           }

           return refList;
        }

        /// <summary>
        /// Mirrors the voltage filter. selectedPower indexes powerDependeciesDict, where unknown
        /// keys throw, and entries are kept when their voltage matches currentVoltage or is the
        /// wildcard. The full bucket comes back unless a match other than the wildcard exists.
        /// </summary>
        public List<ReferenceInfo> GetFilteredReferenceForSelectedPower(string selectedPower, string currentVoltage)
        {
            List<ReferenceInfo> refList = powerDependeciesDict[selectedPower];
            
            //Return by default List to the calling function, if All is selected as filter for voltage
            if (currentVoltage == DEFAULT_ALL)
            {
                return refList;
            }
            
            List<ReferenceInfo> filteredList = new List<ReferenceInfo>();
            
            foreach (ReferenceInfo refInfo in refList)
            {
                //Adding refinfo which matches with current voltage or 
                //curremt voltage is 'All' wildcard.
                if (refInfo.Voltage == currentVoltage  || refInfo.Voltage == DEFAULT_ALL)
                {
                    filteredList.Add(refInfo);
                }
            }

            //If there is some filtered result return it directly else return default list
            if (filteredList.Count > 1)
            {
                return filteredList;
            }

            return refList;

        }

        /// <summary>
        /// Returns the wildcard followed by the versions of every mapping entry whose references
        /// include refInfo by Reference name, with '|' lists split. This overload appends versions
        /// without removing repeats, and a null mapping yields only the wildcard.
        /// </summary>
        public List<string> GetFirmWareListForReference(ReferenceInfo refInfo)
        {
            List<string> firmWareList = new List<string>();
            
            if(!firmWareList.Contains(DEFAULT_ALL))
            {
                firmWareList.Add(DEFAULT_ALL);
            }
            
            if (FirmWareReferenceInfoMapping != null)
            {
                foreach (FirmWareReferenceInfo refCollections in FirmWareReferenceInfoMapping.FirmWareReferenceInfoCollObj)
                {
                    if (refCollections.ReferenceInfoCollection.Contains(refInfo))
                    {
                        if (refCollections.FirmWareVersion.Contains("|"))
                        {
                            string[] firmwareArray = refCollections.FirmWareVersion.Split('|');
                            for (int counter = 0; counter < firmwareArray.Length; counter++)
                            {
                                firmWareList.Add(firmwareArray[counter]);
                            }
                        }
                        else
                        {
                            firmWareList.Add(refCollections.FirmWareVersion);
                        }
                    }
                }
            }

            return firmWareList;
        }

        /// <summary>
        /// Does the same search for several references, skipping wildcard entries and adding each
        /// version only once. Example: references found under 'V1|V2' and then under 'V2' give
        /// [All.., V1, V2].
        /// </summary>
        public List<string> GetFirmWareListForReference(List<ReferenceInfo> listReferenceInfo)
        {
            List<string> firmWareList = new List<string>();

            if (!firmWareList.Contains(DEFAULT_ALL))
            {
                firmWareList.Add(DEFAULT_ALL);
            }

            if (FirmWareReferenceInfoMapping != null)
            {
                foreach (FirmWareReferenceInfo refCollections in FirmWareReferenceInfoMapping.FirmWareReferenceInfoCollObj)
                {
                    foreach (ReferenceInfo referenceInfo in listReferenceInfo)
                    {
                        if (referenceInfo.Reference != DEFAULT_ALL &&
                            refCollections.ReferenceInfoCollection.Contains(referenceInfo))
                        {
                            if (refCollections.FirmWareVersion.Contains("|"))
                            {
                                string[] firmwareArray = refCollections.FirmWareVersion.Split('|');
                                for (int counter = 0; counter < firmwareArray.Length; counter++)
                                {
                                    if(!firmWareList.Contains(firmwareArray[counter]))
                                    {
                                        firmWareList.Add(firmwareArray[counter]);
                                    }
                                }
                            }
                            else if(!firmWareList.Contains(refCollections.FirmWareVersion))
                            {
                                firmWareList.Add(refCollections.FirmWareVersion);
                            }
                        }
                    }
                }
            }

            return firmWareList;
        }

    }
}
