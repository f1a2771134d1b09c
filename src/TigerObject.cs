/*
 * Builds a filled-in copy of an XML template for a differential characteristic tool.
 * CreateLDToolFile loads the template and writes the edited values of four differential settings
 * for setting groups 1 to 6, taken from the parameter data server. It then opens one communication
 * session with the device and reads its fault records, filling one FaultRecord copy per record.
 * Between opening and ending that session, the code reads the record count, enables setting
 * editing, reads each record and writes a closing edit flag, and every exit path ends the session.
 * The filled document is saved under the project data location, and that path is returned.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Xml;

using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.CRW;
using DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.ObjectTypes;
using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;

using DRAVEVIO.PCM.Utility.Logging;


using DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    public partial class TigerObject : GlobalizedObject, DRAVEVIO.PCM.ObjectTypes.FI.Tiger.IPropertyDescriptorBroker, DRAVEVIO.PCM.PCMInterfaces.IPCMObjectType_v3, DRAVEVIO.PCM.PCMInterfaces.Tools.PST.IPCMParameterDispatcherBrokerWithIedNso, DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IPCMParameterTypeDataBroker, DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IPCMParameterTypeDataInterfaceVersionBroker, DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.IPCMSignalMonitoringDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.IPCMDRDispatcherBroker, DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizardBroker, DRAVEVIO.PCM.ObjectTypes.IPCMParameterForCommunicationBroker, DRAVEVIO.PCM.ObjectTypes.IPCMLanguageMappingBroker, DRAVEVIO.PCM.PCMInterfaces.Tools.PST.IPCMParameterDispatcherInterfaceVersionBroker, DRAVEVIO.PCM.Tools.ACTInterfaces.IPCMACTDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.Connectivity.CDS.IPCMCDSTypeDataBroker, DRAVEVIO.PCM.PCMInterfaces.Communication.IPCMCommunicationMode_v2, DRAVEVIO.PCM.Tools.LCT.ILCTDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces.ICMTBrokers, DRAVEVIO.PCM.PCMInterfaces.Connectivity.ISCLDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.Connectivity.ISCLTypeDataBroker, DRAVEVIO.PCM.PCMInterfaces.Tools.CRW.IPCMTransactionDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.Tools.IEDUM.IIEDUMDispatcherBroker, DRAVEVIO.PCM.PCMInterfaces.IPCMProjectHooks, DRAVEVIO.PCM.Tools.ICMInterfaces.ICMBroker, DRAVEVIO.PCM.PCMInterfaces.Tools.IPCMDocumentViewer, DRAVEVIO.PCM.ObjectTypes.IPCMGetLanguageMappedParameterDataBroker, DRAVEVIO.PCM.ObjectTypes.IPCMMenuForCommunicationBroker, DRAVEVIO.PCM.PCMInterfaces.IPCMLocalization_v3, DRAVEVIO.PCM.PCMInterfaces.Tools.SMTInterfaces.SMTCapability.IPCMSMTCapabilityBroker, DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling.IPCMPaDSMemoryHandling, DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces.IPCMEventListDispatcherBroker, PCMInterfaces.Tools.GDEInterfaces.GDECapability.IPCMGDECapabilityBroker, DRAVEVIO.PCM.PCMInterfaces.Connectivity.MemoryHandling.IPCMCDSMemoryHandling
    {
        // Returns the path of the saved file, or null when a device read or write fails after the
        // record count is known. A failure while reading the count is rethrown instead. The
        // template at fileLocation is only loaded, never written back; the result goes to a
        // separate file.
        public String CreateLDToolFile(String fileLocation, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject iednso)
        {
            XmlDocument doc = new XmlDocument();
            XmlNodeList writetoNodes = null;

            // The order code must have at least 18 characters, or Substring throws before anything
            // is loaded. The characters at index 2 and index 17 pick the branches later on. For
            // example, 'T' with 'C' gives a fixed four records read from instances 1 to 4, and 'T'
            // with 'D' gives rows selected one by one on a single instance.
            String orderCodeLastSubSection = ((String)iednso.Dso.GetPropertyValue("OrderCode")).Substring(17, 1);
            String orderCodeFirstSection = ((String)iednso.Dso.GetPropertyValue("OrderCode")).Substring(2, 1);

            // Progress goes to 1 and 2 here, then 10 to 60 across setting groups 1 to 6, then 49
            // and a per-record value from 40 upward, then 95 and 100 at save time.
            this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("LoadingTargetFile_message"), 1);
            doc.Load(fileLocation);

            // The explicit cast throws if the kernel hands back a service of a different type.
            DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterDataServer paDS =
                (DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterDataServer)iednso.Kernel.GetServiceTool("ParameterDataServer");

            // Only SettingGroup elements directly under /RED615Tool/SettingGroups are visited,
            // each matched by its Name attribute.
            writetoNodes = doc.SelectNodes("/RED615Tool/SettingGroups/SettingGroup");
            this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroups_message"), 2);
            foreach (System.Xml.XmlNode node in writetoNodes)
            {
               // The comparison ignores case, so "SETTING GROUP 1" also matches. Every
               // SettingGroup element needs a Name attribute, because its Value is read directly.
               // Groups whose name matches none of the six branches are left as they are.
               if (node.Attributes != null && String.Compare(node.Attributes["Name"].Value, "Setting group 1", true) == 0)
               {
                   this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroup_1_message"), 10);
                   foreach (System.Xml.XmlNode child in node.ChildNodes)
                   {
                       // Each known child element is overwritten with the setting-group-1 instance
                       // of one parameter. EndSection1 and SlopeSection3 keep the template text,
                       // and any other element name produces an error message and is also left
                       // unchanged.
                       switch (child.Name)
                       {
                           case "HighOperateValue":
                               // The true argument is passed to every GetEditedParameter call in
                               // this method. The value is written with its own ToString, so the
                               // number format follows the value's type and the current culture.
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.HiSet.setVal_SG_1", true).GetValue().ToString();
                               break;
                           case "LowOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.LoSet.setVal_SG_1", true).GetValue().ToString();
                               break;
                           case "EndSection1":
                               // Inside the switch, continue jumps to the next child, so the
                               // template value for this element stays in the output.
                               continue;
                           case "SlopeSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.SpeScn2.setMag.f_SG_1", true).GetValue().ToString();
                               break;
                           case "EndSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.EndScn2.setMag.f_SG_1", true).GetValue().ToString();
                               break;
                           case "SlopeSection3":
                               continue;
                           default:
                               // Only a message object is created here; the loop carries on with
                               // the remaining children.
                               new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                               break;
                       }
                   }
               }
               else if (node.Attributes != null && String.Compare(node.Attributes["Name"].Value, "Setting group 2", true) == 0)
               {
                   // This branch has the same layout as group 1, but every parameter name ends in
                   // _SG_2 and progress is reported as 20.
                   this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroup_2_message"), 20);
                   foreach (System.Xml.XmlNode child in node.ChildNodes)
                   {
                       switch (child.Name)
                       {
                           case "HighOperateValue":
                              child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.HiSet.setVal_SG_2", true).GetValue().ToString();
                               break;
                           case "LowOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.LoSet.setVal_SG_2", true).GetValue().ToString();
                               break;
                           case "EndSection1":
                               continue;
                           case "SlopeSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.SpeScn2.setMag.f_SG_2", true).GetValue().ToString();
                               break;
                           case "EndSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.EndScn2.setMag.f_SG_2", true).GetValue().ToString();
                               break;
                           case "SlopeSection3":
                               continue;
                           default:
                               new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                               break;
                       }
                   }
               }
               else if (node.Attributes != null && String.Compare(node.Attributes["Name"].Value, "Setting group 3", true) == 0)
               {
                   // Group 3 reads the _SG_3 parameter instances, with progress 30.
                   this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroup_3_message"), 30);
                   foreach (System.Xml.XmlNode child in node.ChildNodes)
                   {
                       switch (child.Name)
                       {
                           case "HighOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.HiSet.setVal_SG_3", true).GetValue().ToString();
                               break;
                           case "LowOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.LoSet.setVal_SG_3", true).GetValue().ToString();
                               break;
                           case "EndSection1":
                               continue;
                           case "SlopeSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.SpeScn2.setMag.f_SG_3", true).GetValue().ToString();
                               break;
                           case "EndSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.EndScn2.setMag.f_SG_3", true).GetValue().ToString();
                               break;
                           case "SlopeSection3":
                               continue;
                           default:
                               new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                               break;
                       }
                   }
               }
               else if (node.Attributes != null && String.Compare(node.Attributes["Name"].Value, "Setting group 4", true) == 0)
               {
                   // Group 4 reads the _SG_4 parameter instances, with progress 40.
                   this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroup_4_message"), 40);
                   foreach (System.Xml.XmlNode child in node.ChildNodes)
                   {
                       switch (child.Name)
                       {
                           case "HighOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.HiSet.setVal_SG_4", true).GetValue().ToString();
                               break;
                           case "LowOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.LoSet.setVal_SG_4", true).GetValue().ToString();
                               break;
                           case "EndSection1":
                               continue;
                           case "SlopeSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.SpeScn2.setMag.f_SG_4", true).GetValue().ToString();
                               break;
                           case "EndSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.EndScn2.setMag.f_SG_4", true).GetValue().ToString();
                               break;
                           case "SlopeSection3":
                               continue;
                           default:
                               new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                               break;
                       }
                   }
               }
               else if (node.Attributes != null && String.Compare(node.Attributes["Name"].Value, "Setting group 5", true) == 0)
               {
                   // Group 5 reads the _SG_5 parameter instances, with progress 50.
                   this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroup_5_message"), 50);
                   foreach (System.Xml.XmlNode child in node.ChildNodes)
                   {
                       switch (child.Name)
                       {
                           case "HighOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.HiSet.setVal_SG_5", true).GetValue().ToString();
                               break;
                           case "LowOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.LoSet.setVal_SG_5", true).GetValue().ToString();
                               break;
                           case "EndSection1":
                               continue;
                           case "SlopeSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.SpeScn2.setMag.f_SG_5", true).GetValue().ToString();
                               break;
                           case "EndSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.EndScn2.setMag.f_SG_5", true).GetValue().ToString();
                               break;
                           case "SlopeSection3":
                               continue;
                           default:
                               new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                               break;
                       }
                   }
               }
               else if (node.Attributes != null && String.Compare(node.Attributes["Name"].Value, "Setting group 6", true) == 0)
               {
                   // Group 6 reads the _SG_6 parameter instances, with progress 60.
                   this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingSettingGroup_6_message"), 60);
                   foreach (System.Xml.XmlNode child in node.ChildNodes)
                   {
                       switch (child.Name)
                       {
                           case "HighOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.HiSet.setVal_SG_6", true).GetValue().ToString();
                               break;
                           case "LowOperateValue":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.LoSet.setVal_SG_6", true).GetValue().ToString();
                               break;
                           case "EndSection1":
                               continue;
                           case "SlopeSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.SpeScn2.setMag.f_SG_6", true).GetValue().ToString();
                               break;
                           case "EndSection2":
                               child.InnerXml = paDS.GetEditedParameter(iednso, "LD0.TR2PDIF1.EndScn2.setMag.f_SG_6", true).GetValue().ToString();
                               break;
                           case "SlopeSection3":
                               continue;
                           default:
                               new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                               break;
                       }
                   }
               }
            }
          
            //Now go further and start the main function - getting fault records

            this.RE_615Object_OnProgressMessage(this, "Getting Fault Records", 49);
            // The template must hold at least one FaultRecord element. Its first one serves as the
            // pattern for every record written.
            writetoNodes = doc.SelectNodes("/RED615Tool/FaultRecords/FaultRecord");
            // The parent is kept so that the filled copies can be appended to it after it has been
            // emptied.
            XmlNode records = writetoNodes[0].ParentNode;
            // The pattern node stays referenced after it is detached. Each loop pass overwrites
            // its values in place and then appends a clone.
            XmlNode mainRecordNode = writetoNodes[0];
            // RemoveAll strips every child and every attribute from FaultRecords, so the output
            // holds only the records read in this call.
            records.RemoveAll();

            // Both branches below overwrite this starting value. It only matters if an exception
            // leaves them unfinished, and in that case the method rethrows anyway.
            int maxNumberOfFaultRecords = 32;
            int numberOfFaultRecords = 0;
            CommunicationHelper ch = new CommunicationHelper();
            // All device reads and writes below share this session. Each later exit path calls
            // EndSession before returning.
            ch.BeginSession(iednso);

            #region REF650
            try
            {
                // The count is read from the device unless the order code has 'T' at index 2
                // together with 'C' or 'B' at index 17. For example, 'T' and 'D' still reads the
                // count, and 'X' and 'C' does too.
                if (!orderCodeFirstSection.Equals("T") || !(orderCodeLastSubSection.Equals("C") || orderCodeLastSubSection.Equals("B")))
                {
                    List<string> list1 = new List<string>();
                    list1.Add("LD0.FLTMSTA1.OpCnt.stVal");

                    PCMParameterDescription[] paras1 = null;   // list of signals

                    list1.Add("LD0.FLTMSTA1.SelRow.maxVal");
                    // The results come back in list order, so [0] is the operation count and [1]
                    // is the row maximum. The value 5 is passed unchanged to every read and write
                    // in this method.
                    paras1 = ch.ReadParameter(iednso, list1, 5);
                    numberOfFaultRecords = Convert.ToInt32(paras1[0].Value);
                    maxNumberOfFaultRecords = Convert.ToInt32(paras1[1].Value);
                    // The count is capped at the maximum the device reports. For example, a count
                    // of 40 with a maximum of 32 gives 32 records.
                    if (numberOfFaultRecords > maxNumberOfFaultRecords)
                    {
                        numberOfFaultRecords = maxNumberOfFaultRecords;
                    }
                }
                else
                {
                    // For this order-code case no count is read, and records 1 to 4 are always
                    // fetched.
                    maxNumberOfFaultRecords = 4;
                    numberOfFaultRecords = 4;
                }
            }
            catch (System.Exception exp)
            {
                new PCMToolMessage("Failed to get number of fault records! " + exp.Message + " " + exp.StackTrace, Category.Error);
                // The error is logged, the session is ended and the exception is rethrown, so
                // the caller sees the original exception.
                ch.EndSession();
                throw;
            }
            #endregion
            
            // This clamp holds for whichever branch ran, so the loop bound never exceeds
            // maxNumberOfFaultRecords.
            if (numberOfFaultRecords > maxNumberOfFaultRecords)
            {
                numberOfFaultRecords = maxNumberOfFaultRecords;
            }

            try
            {
                // ENABLES SETTINGS TO BE READ !!!
                List<string> enablelist = new List<string>();
                // EditSG is read first so that the write further down happens only when needed.
                enablelist.Add("LD0.LLN0.SGCB.EditSG");

                PCMParameterDescription paraSet = new PCMParameterDescription("LD0.LLN0.SGCB.EditSG", 1);
                List<PCMParameterDescription> setlist = new List<PCMParameterDescription>();
                setlist.Add(paraSet);

                PCMParameterDescription[] enableparas = ch.ReadParameter(iednso, enablelist, 5);
                // The value is compared as text, so only a value whose ToString is exactly "1"
                // counts as already set.
                if (enableparas[0].Value.ToString() != "1")
                {
                    ch.WriteParameter(iednso, setlist, 5);
                }

                setlist.Clear();
            }
            catch (System.Exception exp)
            {
                // After ending the session, this path shows the error and returns null, so no file
                // is saved.
                ch.EndSession();
                ch = null;
                System.Windows.Forms.MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            List<string> list = new List<string>();
            // This list is built once for instance 1. The selected-row branch reuses it on every
            // pass, and the other branch clears it and refills it with instance x.
            list.Add("LD0.FLTMSTA" + 1 + ".OpCnt.t");

            list.Add("LD0.FLTMSTA" + 1 + ".MxDifAClcA.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".MxRstAClcA.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".DifAmpsA.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".RstAmpsA.mag.f");

            list.Add("LD0.FLTMSTA" + 1 + ".MxDifAClcB.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".MxRstAClcB.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".DifAmpsB.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".RstAmpsB.mag.f");

            list.Add("LD0.FLTMSTA" + 1 + ".MxDifAClcC.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".MxRstAClcC.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".DifAmpsC.mag.f");
            list.Add("LD0.FLTMSTA" + 1 + ".RstAmpsC.mag.f");


            // The loop runs x from 1 to numberOfFaultRecords inclusive. A count of 0 appends
            // nothing and leaves FaultRecords empty.
            for (int x = 1; x < numberOfFaultRecords + 1; x++)
            {
                // For 'T' with 'D' or 'E', the row number x is written to instance 1 first. The
                // fixed instance-1 list is then read, so each pass reads whichever row is
                // selected.
                if (orderCodeFirstSection.Equals("T") && (orderCodeLastSubSection.Equals("D") || orderCodeLastSubSection.Equals("E")))
                {
                    try
                    {
                        // The row number is sent as text, so x = 3 writes "3".
                        PCMParameterDescription para = new PCMParameterDescription("LD0.FLTMSTA" + 1 + ".SelRow.Oper.ctlVal", x.ToString());
                        List<PCMParameterDescription> setting = new List<PCMParameterDescription>();
                        setting.Add(para);
                        ch.WriteParameter(iednso, setting, 5);
                        setting.Clear();
                    }
                    catch (System.Exception exp)
                    {
                        // SetParameterAccess is called with the still-open session before that
                        // session is ended.
                        SetParameterAccess(ch, iednso);
                        MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        ch.EndSession();
                        ch = null;
                        return null;
                    }
                }
                else
                {
                    // The entries must stay in this order, because paras is read by position
                    // further down. For example, x = 3 makes the first entry
                    // "LD0.FLTMSTA3.OpCnt.t".
                    list.Clear();
                    list.Add("LD0.FLTMSTA" + x + ".OpCnt.t");
                    list.Add("LD0.FLTMSTA" + x + ".MxDifAClcA.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".MxRstAClcA.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".DifAmpsA.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".RstAmpsA.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".MxDifAClcB.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".MxRstAClcB.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".DifAmpsB.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".RstAmpsB.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".MxDifAClcC.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".MxRstAClcC.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".DifAmpsC.mag.f");
                    list.Add("LD0.FLTMSTA" + x + ".RstAmpsC.mag.f");
                }

                PCMParameterDescription[] paras = null;
                try
                {
                    // paras has one entry per name in list, in the same order. Index 0 is the
                    // time, 1 to 4 are phase A, 5 to 8 are phase B, and 9 to 12 are phase C.
                    paras = ch.ReadParameter(iednso, list, 5);
                }
                catch (System.Exception exp)
                {
                    SetParameterAccess(ch, iednso);
                    MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ch.EndSession();
                    ch = null;
                    return null;
                }


                // The division is integer division. With a maximum of 32, the offset is 1, and x =
                // 5 gives 45. With a maximum of 4, the offset is 12, and x = 4 gives 88. A maximum
                // above 50 gives 0, so every record reports 40. This line runs only inside the
                // loop, so a maximum of 0, which caps the count at 0, never reaches the division.
                int progressValueOffset = 50 / maxNumberOfFaultRecords;
                progressValueOffset = progressValueOffset * x + 40;
                this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("GettingFaultRecord_message") + " " + x, progressValueOffset);

                // The pattern node's children are overwritten in place. Any element that is not
                // assigned here keeps the value from the previous record, or from the template on
                // the first pass.
                foreach (System.Xml.XmlNode child in mainRecordNode.ChildNodes)
                {
                    switch (child.Name)
                    {
                        case "Time":
                            // The time text is expected as a dotted date, a space, then a time
                            // whose fraction follows a dot.
                            String date = paras[0].Value.ToString();
                            
                            String[] dateType = null;
                            String timeType = "";
                            try
                            {
                                // With input "D.M.Y h:m:s.abcd", the date parts are reversed and
                                // the fraction is split after its first two characters, giving
                                // "Y-M-DTh:m:s-ab:cd".
                                dateType = date.Split(' ')[0].Split('.');
                                timeType = dateType[2] + "-" + dateType[1] + "-" + dateType[0] + "T"
                                        + date.Split(' ')[1].Split('.')[0] + "-" + (date.Split(' ')[1].Split('.')[1]).Substring(0, 2) + ":" + (date.Split(' ')[1].Split('.')[1]).Substring(2);
                            }
                            catch(Exception e)
                            {
                                new PCMToolMessage("IED had invalid datetime format in fault record. " + e.Message, Category.Error);
                                // A missing space, too few date parts or a fraction shorter than
                                // two characters throws above. In that case a fixed fallback value
                                // is written instead, and the record is still produced.
                                timeType = "2008-1-1T00:00:00-00:00";
                            }
                        
                            child.InnerXml = timeType;
                            break;
                        case "Duration":
                            // Duration is never read from the device, so it keeps whatever value
                            // the node already holds.
                            continue;
                        case "PhaseA":
                            foreach (System.Xml.XmlNode phaseA in child.ChildNodes)
                            {
                                switch (phaseA.Name)
                                {
                                    case "MaxDiffCurrent":
                                        // Phase A elements take paras[1] to paras[4], in the list
                                        // order of maximum differential, maximum restraint,
                                        // differential and restraint.
                                        phaseA.InnerXml = paras[1].Value.ToString();
                                        break;
                                    case "MaxBiasCurrent":
                                        phaseA.InnerXml = paras[2].Value.ToString();
                                        break;
                                    case "DiffCurrent":
                                        phaseA.InnerXml = paras[3].Value.ToString();
                                        break;
                                    case "BiasCurrent":
                                        phaseA.InnerXml = paras[4].Value.ToString();
                                        break;
                                    default:
                                        new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                                        break;
                                }
                            }
                            // Here continue only moves to the next child of the record, which is
                            // the same effect break would have.
                            continue;
                        case "PhaseB":
                            foreach (System.Xml.XmlNode phaseB in child.ChildNodes)
                            {
                                switch (phaseB.Name)
                                {
                                    case "MaxDiffCurrent":
                                        // Phase B elements take paras[5] to paras[8], in the same
                                        // order as phase A.
                                        phaseB.InnerXml = paras[5].Value.ToString();
                                        break;
                                    case "MaxBiasCurrent":
                                        phaseB.InnerXml = paras[6].Value.ToString();
                                        break;
                                    case "DiffCurrent":
                                        phaseB.InnerXml = paras[7].Value.ToString();
                                        break;
                                    case "BiasCurrent":
                                        phaseB.InnerXml = paras[8].Value.ToString();
                                        break;
                                    default:
                                        new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                                        break;
                                }
                            }
                            continue;
                        case "PhaseC":
                            foreach (System.Xml.XmlNode phaseC in child.ChildNodes)
                            {
                                switch (phaseC.Name)
                                {
                                    case "MaxDiffCurrent":
                                        // Phase C elements take paras[9] to paras[12], in the same
                                        // order as phase A.
                                        phaseC.InnerXml = paras[9].Value.ToString();
                                        break;
                                    case "MaxBiasCurrent":
                                        phaseC.InnerXml = paras[10].Value.ToString();
                                        break;
                                    case "DiffCurrent":
                                        phaseC.InnerXml = paras[11].Value.ToString();
                                        break;
                                    case "BiasCurrent":
                                        phaseC.InnerXml = paras[12].Value.ToString();
                                        break;
                                    default:
                                        new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                                        break;
                                }
                            }
                            continue;
                        default:
                            new PCMToolMessage("Invalid XML format in setting groups in LD file!", Category.Error);
                            break;
                    }
                }
                // Clone makes a deep copy, so later overwrites of the pattern do not change
                // records already appended. Records are added in x order.
                records.AppendChild(mainRecordNode.Clone());

            }
            // Writetoo selected setting group
            try
            {
                // CnfEdit is written as 0 once all records are read, while the session is still
                // open. A failure here also returns null, and nothing is saved.
                PCMParameterDescription writeChanges = new PCMParameterDescription("LD0.LLN0.SGCB.CnfEdit", 0);
                List<PCMParameterDescription> chSetting = new List<PCMParameterDescription>();
                chSetting.Add(writeChanges);
                ch.WriteParameter(iednso, chSetting, 5);
                chSetting.Clear();

            }
            catch (System.Exception exp)
            {
                ch.EndSession();
                ch = null;
                MessageBox.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            // This is the normal end of the session, reached only after every read and write has
            // succeeded.
            ch.EndSession();
            ch = null;


            // Save fault records. fault record filename =   PcmData/iednso/Differential Characteristics tool/targetfilename_LD.xml
            this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("SavingLDFile_message"), 95);
            // For example, an input file named target.xml yields target_LD.xml inside the
            // Differential Characteristics Tool folder of the data location.
            String faultrecordfile = System.IO.Path.Combine(
                                        System.IO.Path.Combine(iednso.Kernel.PCMDataLocation, "Differential Characteristics Tool"),
                                     System.IO.Path.GetFileNameWithoutExtension(fileLocation) + "_LD.xml");

            if (!System.IO.Directory.Exists(System.IO.Path.Combine(iednso.Kernel.PCMDataLocation, "Differential Characteristics Tool")))
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(iednso.Kernel.PCMDataLocation, "Differential Characteristics Tool"));

            // Any earlier output of the same name is deleted before saving, so the new document
            // fully replaces it.
            if (System.IO.File.Exists(faultrecordfile))
                System.IO.File.Delete(faultrecordfile);

            doc.Save(faultrecordfile);
            this.RE_615Object_OnProgressMessage(this, resourceManager.GetString("Ready_message"), 100);

            // The returned path points to the saved copy, not to the template that was loaded.
            return faultrecordfile;
        }
    }
}
