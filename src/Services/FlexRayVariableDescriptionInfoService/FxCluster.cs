/*
 * Builds an in-memory view of one bus cluster. The constructor copies the cluster's name and ID,
 * reads its timing parameters into an FxClusterParamters, and then turns every network-node
 * subgroup of the block group into an FxNetworkNode.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.Common.BasicVarDesc;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
  public class FxCluster : FxObject, IFxCluster
  {
    private readonly IVDBlockGroup _blockGroup;
    private readonly IVDBusCluster _busCluster;
    public IFxClusterParameters ClusterParameters { get; private set; }

    public string Name { get; private set; }

    public string ID { get; private set; }

    public Dictionary<string, IFxNetworkNode> NetworkNodes { get; private set; }

    public string SourcFile { get; private set; }

    public IVDBusCluster BusCluster
    {
      get { return _busCluster; }
    }

    public FxCluster(IFxObject parent, IVDBlockGroup blockGroup, IVDBusCluster busCluster)
      : base(parent)
    {
      _blockGroup = blockGroup;
      _busCluster = busCluster;

      Name = BusCluster.Name;
      ID = BusCluster.ID;
      SourcFile = string.Empty;
      NetworkNodes = new Dictionary<string, IFxNetworkNode>();
      ClusterParameters = new FxClusterParamters(this, busCluster);

      // Init reads _blockGroup, so it has to run after the fields above are assigned.
      Init();
    }


    private void Init()
    {
      // Replaces the empty dictionary with nodes keyed by ID, so two nodes with the same ID make
      // ToDictionary throw. The cast gives the dictionary the IFxNetworkNode value type that the
      // property needs.
      NetworkNodes = _blockGroup.SubGroups
                                .Enumerate()
                                .Where(g => g.Type == VDBlockGroupTypeConstants.vdBusNetworkNode)
                                .Select(g => (IFxNetworkNode)new FxNetworkNode(this, g))
                                .ToDictionary(h => h.ID);
    }
  }
}
