  /*
   * Wraps any bus-model object as a tree node whose key, object type, parent and children come
   * from visitors on the shared access manager. The visitor overload is picked at runtime from the
   * wrapped object's actual type. Each query has a form taking an explicit version and a property
   * that passes version 5. Parents and children come back as new wrappers sharing the same
   * manager, so two nodes match through the wrapped object, not by reference.
   */
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;

  using torneTec.BusNavigator.Accessor;
  using torneTec.BusNavigator.BusNavigatorCommonTypes;
  using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
  using torneTec.BusNavigator.BusConfigurationDocument;
  using torneTec.BusNavigator.Data.Model.Base.Interfaces;
  using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
  using torneTec.BusNavigator.Data.Model.Features.Interfaces;

  namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
  {
    internal class BnNode : IBnVersionedNode, IBnNode
    {
      /// <summary>
      /// Wrapped model object. GetHashCode returns 0 when it is null.
      /// </summary>
      private readonly object nodeObject;

      private readonly IBusAccessManagerInternal manager;

      public BnNode(object nodeObject, IBusAccessManagerInternal manager)
      {
        this.nodeObject = nodeObject;
        this.manager = manager;
      }

      public object Object
      {
        get
        {
          return nodeObject;
        }
      }

      public string GetDisplayString(string macro = null)
      {
        // Each read of ObjectType reruns the enum visitor with version 5. Both message kinds are
        // cast to IMessage.
        if (ObjectType == ObjectType.Message || ObjectType == ObjectType.FeatureMessage)
        {
          IMessage message = (IMessage)Object;
          string nodeName = message.GetFirstParent<ICommunicationMatrix>().Name;
          string messageName = message.Name;
          // A fixed en-US culture keeps the hex text independent of the current culture.
          NumberFormatInfo format = new CultureInfo("en-US", false).NumberFormat;
          // In Hex mode, ID 26 gives "0x01A", padded to at least three digits. Otherwise it gives
          // "26".
          string messageId = BusNavigatorServiceProvider.GetService<IVisualizationInfoService>().IdFormat == Internal.MonitoringViewSettings.VisualType.Hex ? "0x" + message.ID.ToString("X3", format) : message.ID.ToString();
          // A negative ID leaves out the bracketed id, giving just "Node - Msg".
          if (message.ID >= 0)
          {
            return nodeName + " - " + messageName + " (" + messageId + ")";
          }

          return nodeName + " - " + messageName;
        }

        if (ObjectType == ObjectType.Node)
        {
          var node = Object as ICommunicationMatrix;
          if (node != null)
          {
            return node.Name;
          }

          return "unknown";
        }

        if (ObjectType == ObjectType.Gateway)
        {
          var gateway = Object as IBaseGateway;
          if (gateway != null)
          {
            return gateway.Name;
          }

          return "unknown";
        }


        // Any other object type falls back to the wrapped object's own ToString.
        return Object.ToString();
      }

      public string GetKey(int version)
      {
        // The dynamic cast makes Visit bind to the overload for the object's concrete type.
        return manager.KeyGenerator.Visit((dynamic)nodeObject, version);
      }

      public string Key {
        get
        {
          return manager.KeyGenerator.Visit((dynamic)nodeObject, 5);
        }
      }

      public ObjectType GetObjectType(int version)
      {
        return manager.EnumGenerator.Visit((dynamic)nodeObject, version);
      }

      public ObjectType ObjectType {
        get
        {
          return manager.EnumGenerator.Visit((dynamic)nodeObject, 5);
        }
      }

      public IBnVersionedNode GetParent(int version)
      {
        object parent = manager.ParentGenerator.Visit((dynamic)nodeObject, version);
        // A null parent means this node is a root, so null is returned instead of a wrapper.
        return parent != null ? new BnNode(parent, manager) : null;
      }

      public IBnNode Parent {
        get
        {
          object parent = manager.ParentGenerator.Visit((dynamic)nodeObject, 5);
          return parent != null ? new BnNode(parent, manager) : null;
        }
      }

      public IEnumerable<IBnVersionedNode> GetChildren(int version)
      {
        // Runs lazily. The visitor is called only when the sequence is enumerated, and each pass
        // yields new wrappers.
        foreach (dynamic node in manager.ChildrenGenerator.Visit((dynamic)nodeObject, version))
        {
          yield return new BnNode(node, manager);
        }
      }

      public IEnumerable<IBnNode> Children {
        get
        {
          foreach (dynamic node in manager.ChildrenGenerator.Visit((dynamic)nodeObject, 5))
          {
            yield return new BnNode(node, manager);
          }
        }
      }

      public override bool Equals(object obj)
      {
        var node = obj as IBnNode;
        // Two wrappers of the same model object are equal.
        return node != null && Object.Equals(node.Object);
      }

      public override int GetHashCode()
      {
        return nodeObject != null ? nodeObject.GetHashCode() : 0;
      }
    }
  }
