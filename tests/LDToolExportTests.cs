using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using DRAVEVIO.PCM.ObjectTypes.FI;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using Xunit;

public class LDToolExportTests : IDisposable
{
    /// <summary>
    /// With this code the export reads OpCnt.stVal and caps it at SelRow.maxVal, as the first fact
    /// shows.
    /// </summary>
    private const string NeitherKind = "HBTAAAAAAAAAAAAAAA";
    private static readonly string[] Attributes = { "MxDifAClc", "MxRstAClc", "DifAmps", "RstAmps" };
    private static readonly string[] Elements = { "MaxDiffCurrent", "MaxBiasCurrent", "DiffCurrent", "BiasCurrent" };

    /// <summary>
    /// A new Guid per instance means two facts never share a template, a saved file or a folder to
    /// delete.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "LDToolExportTests", Guid.NewGuid().ToString("N"));
    private readonly string _template;
    private readonly string _saved;
    private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();
    private readonly Dictionary<string, object> _ied = new Dictionary<string, object>();
    private readonly CommunicationServerStandIn _device;
    private readonly StringWriter _output = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private int _closedMessageBoxes;

    public LDToolExportTests()
    {
        Directory.CreateDirectory(_folder);
        _template = Path.Combine(_folder, "Template.xml");
        File.Copy("LDTemplate.xml", _template);
        // The export is expected to return this path: the template's name with _LD, in a
        // Differential Characteristics Tool subfolder.
        _saved = Path.Combine(Path.Combine(_folder, "Differential Characteristics Tool"), "Template_LD.xml");
        for (int sg = 1; sg <= 6; sg++)
        {
            _settings["LD0.TR2PDIF1.HiSet.setVal_SG_" + sg] = 1000 + sg;
            _settings["LD0.TR2PDIF1.LoSet.setVal_SG_" + sg] = 20 + sg;
            _settings["LD0.TR2PDIF1.SpeScn2.setMag.f_SG_" + sg] = 30 + sg;
            _settings["LD0.TR2PDIF1.EndScn2.setMag.f_SG_" + sg] = 400 + sg;
        }
        _ied["LD0.FLTMSTA1.OpCnt.stVal"] = 5;
        _ied["LD0.FLTMSTA1.SelRow.maxVal"] = 2;
        _ied["LD0.LLN0.SGCB.EditSG"] = 0;
        // CnfEdit starts at 1 so that a fact can see the export write 0 to it.
        _ied["LD0.LLN0.SGCB.CnfEdit"] = 1;
        _device = new CommunicationServerStandIn(_ied);
        Console.SetOut(_output);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        // The recursive delete also removes the subfolder the export saved into.
        Directory.Delete(_folder, true);
    }

    private void AddRecords(int count)
    {
        for (int x = 1; x <= count; x++)
        {
            // For x=1 this gives "01.03.2025 10:15:31.1234", which AssertRecord expects as
            // "2025-03-01T10:15:31-12:34".
            _ied["LD0.FLTMSTA" + x + ".OpCnt.t"] = String.Format("0{0}.03.2025 10:15:3{0}.{0}234", x);
            int i = 0;
            foreach (string phase in new[] { "A", "B", "C" })
                foreach (string attribute in Attributes)
                    _ied["LD0.FLTMSTA" + x + "." + attribute + phase + ".mag.f"] = x * 100 + ++i;
        }
    }

    // Runs the export as the host does. A message box that the export opens is closed by a timer.
    private string Export(string orderCode)
    {
        PCMKernel kernel = new PCMKernel(_folder, "COM600");
        kernel.RegisterServiceTool("ParameterDataServer", new ParameterDataServerStandIn(_settings));
        kernel.RegisterServiceTool("CommunicationServer", _device);
        Dictionary<string, object> properties = new Dictionary<string, object>();
        properties["OrderCode"] = orderCode;
        IPCMNavigatorStructureObject iednso = new PCMNavigatorStructureObject(kernel, new PCMDataStructureObject(properties));

        // A Windows Forms timer raises Tick on the message loop, so it can run while the export
        // waits in a modal box; each close is counted for the facts.
        using (Timer closer = new Timer { Interval = 200 })
        {
            closer.Tick += delegate
            {
                if (Application.OpenForms.Count > 0)
                {
                    Application.OpenForms[0].Close();
                    _closedMessageBoxes++;
                }
            };
            closer.Start();
            return new TigerObject().CreateLDToolFile(_template, iednso);
        }
    }

    private XmlNodeList SavedFaultRecords()
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(_saved);
        return doc.SelectNodes("/RED615Tool/FaultRecords/FaultRecord");
    }

    // Record x, as read from the FLTMSTA instance number 'instance'.
    private void AssertRecord(XmlNode record, int instance)
    {
        // Duration is always expected as 0, whatever the record holds.
        Assert.Equal(String.Format("2025-03-0{0}T10:15:3{0}-{0}2:34", instance), record["Time"].InnerText);
        Assert.Equal("0", record["Duration"].InnerText);
        // Attributes and Elements pair up by index, so MxDifAClc is checked against MaxDiffCurrent
        // and RstAmps against BiasCurrent.
        foreach (string phase in new[] { "A", "B", "C" })
            for (int i = 0; i < 4; i++)
                Assert.Equal(_ied["LD0.FLTMSTA" + instance + "." + Attributes[i] + phase + ".mag.f"].ToString(),
                             record["Phase" + phase][Elements[i]].InnerText);
    }

    [Fact]
    public void ExportFillsSettingGroupsAndOneFaultRecordPerInstance()
    {
        AddRecords(2);
        string templateText = File.ReadAllText(_template);
        Directory.CreateDirectory(Path.GetDirectoryName(_saved));
        // A file already at the save path shows that the export overwrites an earlier save.
        File.WriteAllText(_saved, "an earlier export");

        Assert.Equal(_saved, Export(NeitherKind));

        XmlDocument doc = new XmlDocument();
        doc.Load(_saved);
        for (int sg = 1; sg <= 6; sg++)
        {
            XmlNode group = doc.SelectSingleNode("/RED615Tool/SettingGroups/SettingGroup[@Name='Setting group " + sg + "']");
            Assert.Equal((1000 + sg).ToString(), group["HighOperateValue"].InnerText);
            Assert.Equal((20 + sg).ToString(), group["LowOperateValue"].InnerText);
            Assert.Equal((30 + sg).ToString(), group["SlopeSection2"].InnerText);
            Assert.Equal((400 + sg).ToString(), group["EndSection2"].InnerText);
            // These two values come from no entry in _settings.
            Assert.Equal("50", group["EndSection1"].InnerText);
            Assert.Equal("100", group["SlopeSection3"].InnerText);
        }
        // OpCnt.stVal 5 is capped at SelRow.maxVal 2.
        XmlNodeList records = SavedFaultRecords();
        Assert.Equal(2, records.Count);
        AssertRecord(records[0], 1);
        AssertRecord(records[1], 2);
        // The export leaves EditSG at 1 and CnfEdit at 0, and it ends the session.
        Assert.Equal(1, _ied["LD0.LLN0.SGCB.EditSG"]);
        Assert.Equal(0, _ied["LD0.LLN0.SGCB.CnfEdit"]);
        Assert.False(_device.SessionOpen);
        // The template itself stays unchanged; the export writes its result to the separate saved
        // file.
        Assert.Equal(templateText, File.ReadAllText(_template));
        Assert.Contains("Information: Ready (100%)", _output.ToString());
    }

    [Fact]
    public void OrderCodeTWithCReadsFourRecordsWithoutAskingForTheCount()
    {
        _ied.Remove("LD0.FLTMSTA1.OpCnt.stVal");
        _ied.Remove("LD0.FLTMSTA1.SelRow.maxVal");
        AddRecords(4);

        Assert.Equal(_saved, Export("HBTAAAAAAAAAAAAAAC"));

        XmlNodeList records = SavedFaultRecords();
        Assert.Equal(4, records.Count);
        AssertRecord(records[3], 4);
    }

    [Fact]
    public void OrderCodeTWithDSelectsEachRowOfTheFirstInstance()
    {
        AddRecords(1);

        Assert.Equal(_saved, Export("HBTAAAAAAAAAAAAAAD"));

        XmlNodeList records = SavedFaultRecords();
        Assert.Equal(2, records.Count);
        AssertRecord(records[1], 1);
        // With maxVal 2 and one instance, both records come from FLTMSTA1; the row selected last
        // is written as the string "2".
        Assert.Equal("2", _ied["LD0.FLTMSTA1.SelRow.Oper.ctlVal"]);
    }

    [Fact]
    public void OrderCodeEndingInEWithoutTReadsEachInstance()
    {
        AddRecords(2);

        Assert.Equal(_saved, Export("HBAAAAAAAAAAAAAAAE"));

        XmlNodeList records = SavedFaultRecords();
        Assert.Equal(2, records.Count);
        AssertRecord(records[1], 2);
        // No row selection is written for this code, although two instances are read.
        Assert.False(_ied.ContainsKey("LD0.FLTMSTA1.SelRow.Oper.ctlVal"));
    }

    [Fact]
    public void TimeStampThatDoesNotParseIsReplacedByThePlaceholder()
    {
        AddRecords(2);
        // A time without a date cannot be parsed; the export still saves, with the placeholder in
        // that record and an error message posted.
        _ied["LD0.FLTMSTA1.OpCnt.t"] = "10:15:30";

        Export(NeitherKind);

        Assert.Equal("2008-1-1T00:00:00-00:00", SavedFaultRecords()[0]["Time"].InnerText);
        Assert.Contains("Error: IED had invalid datetime format in fault record.", _output.ToString());
    }

    [Fact]
    public void FailureToReadTheRecordCountReachesTheCaller()
    {
        AddRecords(2);
        _ied.Remove("LD0.FLTMSTA1.OpCnt.stVal");

        Assert.Throws<InvalidOperationException>(() => Export(NeitherKind));
        Assert.Contains("Error: Failed to get number of fault records!", _output.ToString());
    }

    [Fact]
    public void FailureToReadARecordClosesEditingAndSavesNothing()
    {
        AddRecords(1);

        // OpCnt 5 is capped at maxVal 2, but only FLTMSTA1 exists, so reading FLTMSTA2 fails. The
        // export shows one message box, returns null, saves nothing, and still resets CnfEdit and
        // closes the session.
        Assert.Null(Export(NeitherKind));

        Assert.Equal(1, _closedMessageBoxes);
        Assert.False(File.Exists(_saved));
        Assert.Equal(0, _ied["LD0.LLN0.SGCB.CnfEdit"]);
        Assert.False(_device.SessionOpen);
    }
}
