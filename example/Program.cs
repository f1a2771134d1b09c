using System;
using System.Collections.Generic;
using System.IO;

using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

// Plays the host: creates its services and one IED from the stand-ins in stubs/, then runs the LD
// tool export of a TigerObject and prints what it saved.
// Usage: LDToolExample.exe <template.xml> [orderCode]
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("Usage: LDToolExample.exe <template.xml> [orderCode]");
            return 2;
        }
        // The default is the code the tests call NeitherKind; it takes the path that reads
        // OpCnt.stVal and caps it at SelRow.maxVal.
        string orderCode = args.Length > 1 ? args[1] : "HBTAAAAAAAAAAAAAAA";

        Dictionary<string, object> settings = new Dictionary<string, object>();
        for (int sg = 1; sg <= 6; sg++)
        {
            // Group sg=3, for example, gets HiSet 1300, LoSet 25, SpeScn2 23.5 and EndScn2 250.
            settings["LD0.TR2PDIF1.HiSet.setVal_SG_" + sg] = 1000 + 100 * sg;
            settings["LD0.TR2PDIF1.LoSet.setVal_SG_" + sg] = 10 + 5 * sg;
            settings["LD0.TR2PDIF1.SpeScn2.setMag.f_SG_" + sg] = 20.5 + sg;
            settings["LD0.TR2PDIF1.EndScn2.setMag.f_SG_" + sg] = 100 + 50 * sg;
        }

        // The IED holds four fault records, but has counted five operations.
        Dictionary<string, object> ied = new Dictionary<string, object>();
        ied["LD0.FLTMSTA1.OpCnt.stVal"] = 5;
        // With the default order code the count is 5 capped at 4, so FLTMSTA1 to FLTMSTA4 are
        // read.
        ied["LD0.FLTMSTA1.SelRow.maxVal"] = 4;
        ied["LD0.LLN0.SGCB.EditSG"] = 0;
        string[] phaseAttributes = { "MxDifAClc", "MxRstAClc", "DifAmps", "RstAmps" };
        for (int x = 1; x <= 4; x++)
        {
            ied["LD0.FLTMSTA" + x + ".OpCnt.t"] = String.Format("{0:00}.11.2026 14:0{0}:27.{0}250", x);
            int i = 0;
            foreach (string phase in new[] { "A", "B", "C" })
                foreach (string attribute in phaseAttributes)
                    ied["LD0.FLTMSTA" + x + "." + attribute + phase + ".mag.f"] = Math.Round(x + 0.1 * ++i, 2);
        }

        PCMKernel kernel = new PCMKernel(Path.Combine(Path.GetTempPath(), "LDToolExample"), "COM600");
        kernel.RegisterServiceTool("ParameterDataServer", new ParameterDataServerStandIn(settings));
        kernel.RegisterServiceTool("CommunicationServer", new CommunicationServerStandIn(ied));
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties["OrderCode"] = orderCode;
        IPCMNavigatorStructureObject iednso = new PCMNavigatorStructureObject(kernel, new PCMDataStructureObject(properties));

        // Some failures return null, but the tests show that a refused record count arrives here
        // as an exception instead.
        string saved = new TigerObject().CreateLDToolFile(Path.GetFullPath(args[0]), iednso);
        if (saved == null)
        {
            Console.WriteLine("The export failed.");
            return 1;
        }
        Console.WriteLine("Saved " + saved + ":");
        Console.WriteLine(File.ReadAllText(saved));
        return 0;
    }
}
