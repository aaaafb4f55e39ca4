// Replacement for the outside library CommonData: the program data shared by the manufacturer's
// programs, read from ProgramData.json in the Data folder.
using System.IO;
using Newtonsoft.Json;

namespace CommonData
{
    public class ProgramData
    {
        /// <summary>
        /// The company name printed on reports.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The bytes of the logo image printed on reports.
        /// </summary>
        public byte[] PrintLogo { get; set; }

        public static ProgramData Load()
        {
            return JsonConvert.DeserializeObject<ProgramData>(File.ReadAllText(Helper.Helper.MUunpackDirectory + "ProgramData.json"));
        }
    }
}
