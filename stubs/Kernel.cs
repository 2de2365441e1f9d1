// Stand-in for the host frame application's kernel: the elements it registered, the data folder and
// its services. Written from what the panels call; the real host cannot be had here.
using System;
using System.Collections.Generic;
using System.IO;
using DD.FM.Architecture;
using DD.SysDev.Architecture;
using FilesManager;
using ParametersManager.Architecture;
using ArchitectureLayer.Services;

namespace ArchitectureLayer.Architecture
{
    public interface IKernel
    {
        string DomainId { get; }
        ElementsProvider ElementsProvider { get; }
        DataFilesManager FilesManager { get; }
        ServicesManager ServicesManager { get; }
        string GetFullAbsoluteDataPath(string context, string relativePath);
    }

    /// <summary>
    /// The elements the host registered, found by id or by type.
    /// </summary>
    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void Register(string id, object element)
        {
            elements[id] = element;
        }

        public T GetElement<T>(string id) where T : class
        {
            object element;
            return elements.TryGetValue(id, out element) ? element as T : null;
        }

        public List<T> GetElements<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (object element in elements.Values)
            {
                if (element is T)
                {
                    found.Add((T)element);
                }
            }
            return found;
        }
    }

    /// <summary>
    /// Loads the model file (one "brick id|path=value" a line, ';' separating list items, "//"
    /// starting a comment) into one ParametersManagerBrick per brick id, and registers the
    /// function manager and, when the drive's parameter model is there, the drive's device brick.
    /// </summary>
    public class Kernel : IKernel
    {
        private readonly string dataFolder;

        public Kernel(string domainId, string dataFolder, string modelFile)
        {
            DomainId = domainId;
            this.dataFolder = dataFolder;
            ElementsProvider = new ElementsProvider();
            FilesManager = new DataFilesManager(dataFolder);
            ServicesManager = new ServicesManager();

            foreach (string line in File.ReadAllLines(modelFile))
            {
                int equals = line.IndexOf('=');
                if (line.StartsWith("//") || equals < 0)
                {
                    continue;
                }
                string key = line.Substring(0, equals);
                string value = line.Substring(equals + 1);
                int bar = key.IndexOf('|');
                string brickId = key.Substring(0, bar);
                ParametersManagerBrick brick = ElementsProvider.GetElement<ParametersManagerBrick>(brickId);
                if (brick == null)
                {
                    brick = new ParametersManagerBrick(brickId);
                    ElementsProvider.Register(brickId, brick);
                }
                brick.Add(key.Substring(bar + 1), value.Contains(";") ? (object)new List<string>(value.Split(';')) : value);
            }

            ElementsProvider.Register(domainId + "#FunctionModule#FunctionModule.DD.UserFunctions", new FunctionsManagerBrick());
            ParametersManagerBrick drive = ElementsProvider.GetElement<ParametersManagerBrick>(domainId + "#DEV#Drive#DeviceModule.CD.ParameterModel");
            if (drive != null)
            {
                DeviceBrick device = new DeviceBrick();
                device.parametersManager = drive.parameterManagerPort;
                ElementsProvider.Register(domainId + "#DEV#Drive#DeviceModule.DD.Device", device);
            }
        }

        public string DomainId { get; private set; }
        public ElementsProvider ElementsProvider { get; private set; }
        public DataFilesManager FilesManager { get; private set; }
        public ServicesManager ServicesManager { get; private set; }

        public string GetFullAbsoluteDataPath(string context, string relativePath)
        {
            return Path.Combine(dataFolder, relativePath.Replace('\\', Path.DirectorySeparatorChar));
        }
    }
}

namespace ArchitectureLayer.Services
{
    public enum ErrorLevel
    {
        FATAL
    }

    public class ServicesManager
    {
        public void NotifyError(ErrorLevel level, string text)
        {
            Console.Error.WriteLine(level + ": " + text);
        }
    }
}
