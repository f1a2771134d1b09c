// Stand-in for the host's tool message: constructing one posts it to the host's output, which
// here is the console.
using System;

namespace DRAVEVIO.PCM.Utility.Logging
{
    public enum Category
    {
        Error,
        Information
    }

    public class PCMToolMessage
    {
        public PCMToolMessage(string message, Category category)
        {
            Console.WriteLine(category + ": " + message);
        }
    }
}
