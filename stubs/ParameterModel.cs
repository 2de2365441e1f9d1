// Stand-in for the host frame application's parameter model: attributes under paths in bricks,
// their listeners, and the parameters manager ports. Written from what the panels call.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using Ps2ParametersManager;

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute
    {
        object AsObject();
        string AsString();
        void ChangeFrom(object source, object value);
        void ChangeFromString(object source, string value);
    }

    /// <summary>
    /// A value that tells every listener but the change's source when it changes.
    /// </summary>
    public class ModelAttribute : IAttribute
    {
        private readonly List<KeyValuePair<object, Action<object>>> listeners = new List<KeyValuePair<object, Action<object>>>();
        private object value;

        public ModelAttribute(object value)
        {
            this.value = value;
        }

        public void Listen(object listener, Action<object> changed)
        {
            listeners.Add(new KeyValuePair<object, Action<object>>(listener, changed));
        }

        public void StopListening(object listener)
        {
            listeners.RemoveAll(l => l.Key.Equals(listener));
        }

        public object AsObject()
        {
            return value;
        }

        public string AsString()
        {
            return Convert.ToString(value);
        }

        public void ChangeFrom(object source, object value)
        {
            this.value = value;
            foreach (KeyValuePair<object, Action<object>> listener in listeners.ToArray())
            {
                if (!listener.Key.Equals(source))
                {
                    listener.Value(value);
                }
            }
        }

        public void ChangeFromString(object source, string value)
        {
            ChangeFrom(source, value);
        }
    }
}

namespace ParametersManager.Valorizations
{
    /// <summary>
    /// Full paths are "brick id|path inside the brick".
    /// </summary>
    public static class ElementPath
    {
        public static IAttribute GetAttribute(string fullPath, IKernel kernel)
        {
            int bar = fullPath.IndexOf('|');
            ParametersManagerBrick brick = bar < 0 ? null : kernel.ElementsProvider.GetElement<ParametersManagerBrick>(fullPath.Substring(0, bar));
            return brick == null ? null : brick.Find(fullPath.Substring(bar + 1));
        }

        public static IAttribute GetExistingAttribute(string fullPath, IKernel kernel)
        {
            IAttribute attribute = GetAttribute(fullPath, kernel);
            if (attribute == null)
            {
                throw new KeyNotFoundException("No attribute " + fullPath);
            }
            return attribute;
        }
    }
}

namespace ParametersManager.Architecture
{
    public class ParametersManagerBrick
    {
        private readonly Dictionary<string, ModelAttribute> attributes = new Dictionary<string, ModelAttribute>();

        public ParametersManagerBrick(string id)
        {
            parameterManagerPort = new ParametersManagerPort(id, this);
        }

        public IParametersManagerPort parameterManagerPort { get; private set; }

        public IEnumerable<string> Paths
        {
            get { return attributes.Keys; }
        }

        public void Add(string path, object value)
        {
            attributes[path] = new ModelAttribute(value);
        }

        public ModelAttribute Find(string path)
        {
            ModelAttribute attribute;
            return attributes.TryGetValue(path, out attribute) ? attribute : null;
        }

        public object GetElement(string path)
        {
            return Find(path);
        }
    }

    public interface IParametersManagerPort
    {
        string PMId { get; }
        DataTable GetDataSource(string dataSourceId);
    }

    /// <summary>
    /// A brick's port. Data source "ParametersListDataSources.TVMenu.{n}AllParameters" lists the
    /// parameters of configuration n ("MDL#Drive|CFG#Conf{n}|PRM#{name}|ATB#Value") against their
    /// "ATB#ReferenceValue"; the active configuration is "MDL#Drive|CFG#States|ATB#ActiveConfiguration".
    /// </summary>
    public class ParametersManagerPort : IParametersManagerPort, IPs2ParametersManagerPort
    {
        private readonly ParametersManagerBrick brick;

        public ParametersManagerPort(string id, ParametersManagerBrick brick)
        {
            PMId = id;
            this.brick = brick;
        }

        public string PMId { get; private set; }

        public string GetActiveConfID()
        {
            ModelAttribute active = brick.Find("MDL#Drive|CFG#States|ATB#ActiveConfiguration");
            return active == null ? null : active.AsString();
        }

        public DataTable GetDataSource(string dataSourceId)
        {
            DataTable table = new DataTable(dataSourceId);
            table.Columns.Add("Name");
            table.Columns.Add("Value");
            table.Columns.Add("ReferenceValue");
            table.Columns.Add("IsDifferentFromValue");
            Match source = Regex.Match(dataSourceId, @"^ParametersListDataSources\.TVMenu\.(\d+)AllParameters$");
            string prefix = "MDL#Drive|CFG#Conf" + source.Groups[1].Value + "|PRM#";
            foreach (string path in brick.Paths)
            {
                if (source.Success && path.StartsWith(prefix) && path.EndsWith("|ATB#Value"))
                {
                    string name = path.Substring(prefix.Length, path.Length - prefix.Length - "|ATB#Value".Length);
                    string value = brick.Find(path).AsString();
                    ModelAttribute reference = brick.Find(prefix + name + "|ATB#ReferenceValue");
                    string referenceValue = reference == null ? null : reference.AsString();
                    table.Rows.Add(name, value, referenceValue, value == referenceValue ? "False" : "True");
                }
            }
            return table;
        }
    }
}

namespace Ps2ParametersManager
{
    public interface IPs2ParametersManagerPort
    {
        string GetActiveConfID();
    }
}

namespace DD.SysDev.Architecture
{
    public class DeviceBrick
    {
        public IParametersManagerPort parametersManager;
    }
}
