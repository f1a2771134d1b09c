/*
 * Checks with xUnit facts how ApplicationDataVersionProvider behaves. It keeps a version only for
 * the IED it was given last and returns null for any other IED. It refuses an empty version or a
 * null IED. It also refuses an IED whose kernel reports a product family other than COM600.
 */
using System;
using System.Collections.Generic;

using DRAVEVIO.PCM.ObjectTypes.FI.Tiger;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

public class ApplicationDataVersionProviderTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each fact, so every fact starts with an empty
    /// provider.
    /// </summary>
    private readonly ApplicationDataVersionProvider _provider = new ApplicationDataVersionProvider();

    /// <summary>
    /// Each call creates a new navigator object with a new Guid, so two calls give distinct IEDs
    /// even with equal arguments.
    /// </summary>
    private static IPCMNavigatorStructureObject Ied(string productFamilyCode = "COM600")
    {
        return new PCMNavigatorStructureObject(new PCMKernel("PCMData", productFamilyCode),
                                               new PCMDataStructureObject(new Dictionary<string, object>()));
    }

    [Fact]
    public void VersionSetForAnIedIsReadBackForIt()
    {
        IPCMNavigatorStructureObject ied = Ied();
        _provider.SetApplicationDataVersion(ied, "2.1");

        Assert.Equal("2.1", _provider.GetApplicationDataVersion(ied));
    }

    [Fact]
    public void OnlyTheMostRecentlySetIedHasAVersion()
    {
        IPCMNavigatorStructureObject first = Ied();
        IPCMNavigatorStructureObject second = Ied();
        _provider.SetApplicationDataVersion(first, "2.1");

        // Setting first does not give second a version; setting second then clears the version of
        // first.
        Assert.Null(_provider.GetApplicationDataVersion(second));
        _provider.SetApplicationDataVersion(second, "3.0");
        Assert.Null(_provider.GetApplicationDataVersion(first));
        Assert.Equal("3.0", _provider.GetApplicationDataVersion(second));
    }

    [Fact]
    public void EmptyVersionAndMissingIedAreRefused()
    {
        Assert.Throws<ArgumentException>(() => _provider.SetApplicationDataVersion(Ied(), ""));
        Assert.Throws<ArgumentNullException>(() => _provider.SetApplicationDataVersion(null, "2.1"));
        Assert.Throws<ArgumentNullException>(() => _provider.GetApplicationDataVersion(null));
    }

    [Fact]
    public void HostOfAnotherProductFamilyIsRefused()
    {
        // The family check applies to reads as well as writes.
        Assert.Throws<InvalidOperationException>(() => _provider.SetApplicationDataVersion(Ied("Other"), "2.1"));
        Assert.Throws<InvalidOperationException>(() => _provider.GetApplicationDataVersion(Ied("Other")));
    }
}
