/*
 * Records GUIDs given to identifiable objects and raises an event when one is advised or
 * withdrawn. Advising gives an object without an identifier a new GUID string, records the parsed
 * value and raises the advised event. Unadvising acts only on a recorded GUID, removing it and
 * raising the unadvised event before clearing the identifier.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Services.UniqueObjectIdentifierService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;

public class UniqueObjectIdentifierService : IUniqueObjectIdentifierService
{
    private List<Guid> guids;

    public UniqueObjectIdentifierService()
    {
        var serviceProvider = new BusNavigatorServiceProvider();
        serviceProvider.TryAddService(this, typeof(IUniqueObjectIdentifierService));
        guids = new List<Guid>();
    }

    public event UniqueObjectIdentifierEventHandler UniqueObjectIdentifierAdvised;

    public event UniqueObjectIdentifierEventHandler UniqueObjectIdentifierUnadvised;

    public Guid AdviseUniqueObjectIdentifier(IBnUniqueIdentifier o)
    {
        if (o.UniqueObjectIdentifier == null) o.UniqueObjectIdentifier = Guid.NewGuid().ToString();
        // An existing identifier must be GUID text, or Guid.Parse throws before anything is
        // recorded or raised.
        var guid = Guid.Parse(o.UniqueObjectIdentifier);
        // Duplicates are kept, so an object advised twice needs two unadvise calls to drop both
        // entries.
        guids.Add(guid);
        OnUniqueObjectIdentifierAdvised(new UniqueObjectIdentifierEventHandlerArgs(o));
        return guid;
    }

    public void UnadviseUniqueObjectIdentifier(IBnUniqueIdentifier o, Guid g)
    {
        if (guids.Contains(g))
        {
            guids.Remove(g);
            OnUniqueObjectIdentifierUnadvised(new UniqueObjectIdentifierEventHandlerArgs(o));
            // Cleared after the event so handlers can still read the identifier.
            o.UniqueObjectIdentifier = null;
        }
    }

    public void OnUniqueObjectIdentifierUnadvised(UniqueObjectIdentifierEventHandlerArgs args)
    {
        // Copying to a local makes the null check and the call use the same delegate.
        var handler = UniqueObjectIdentifierUnadvised;
        if (handler != null) handler(this, args);
    }

    public void OnUniqueObjectIdentifierAdvised(UniqueObjectIdentifierEventHandlerArgs args)
    {
        var handler = UniqueObjectIdentifierAdvised;
        if (handler != null) handler(this, args);
    }
}
