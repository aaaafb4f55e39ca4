using System.Collections.Generic;
using System.IO;
using MU.Data;
using Newtonsoft.Json;

namespace ZALDETIX
{
    /// <summary>
    /// The manufacturer's catalogue, read from its JSON file. It serves both as a Datafile (the
    /// families with their anchors) and as the flat lists that the check reads.
    /// </summary>
    public class ZALDETIXData : Datafile
    {
        public List<Anchor> anchors = new List<Anchor>();
        public List<Assortment> assortments = new List<Assortment>();
        public List<AnchorBaseMaterial> anchorBaseMaterials = new List<AnchorBaseMaterial>();
        public List<AnchorBulk_Strenght> anchorBulk_Strengths = new List<AnchorBulk_Strenght>();
        public List<Temperature> temperatures = new List<Temperature>();
        public string datafileversion;
        public string filepath;

        public ZALDETIXData(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this);
            filepath = path;
            foreach (Family family in families)
            {
                family.anchors = anchors.FindAll(x => x.FamilyID == family.ID);
            }
        }
    }
}
