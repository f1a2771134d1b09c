using System;
using System.Collections.Generic;
using System.Resources;

using DRAVEVIO.PCM.ObjectTypes.FI.Tiger.ConPackUtilities;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.Utility.Logging;

namespace DRAVEVIO.PCM.ObjectTypes.FI
{
    public partial class TigerObject
    {
        private ResourceManager resourceManager = new ResourceManager(typeof(TigerObject));

        private void RE_615Object_OnProgressMessage(object sender, String message, int progress)
        {
            new PCMToolMessage(message + " (" + progress + "%)", Category.Information);
        }

        // Closes the setting-group editing that CreateLDToolFile opened, for an export that stops
        // early. A failure is only posted, so that the caller still shows its error and ends the
        // session.
        private void SetParameterAccess(CommunicationHelper ch, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject iednso)
        {
            try
            {
                List<PCMParameterDescription> chSetting = new List<PCMParameterDescription>();
                chSetting.Add(new PCMParameterDescription("LD0.LLN0.SGCB.CnfEdit", 0));
                ch.WriteParameter(iednso, chSetting, 5);
            }
            catch (System.Exception exp)
            {
                new PCMToolMessage("Failed to close setting group editing! " + exp.Message, Category.Error);
            }
        }
    }
}
