// Stand-in for Vestris.ResourceLib (not served by the package registry): reads the resources of a setup
// executable through the members the project calls. The resources are the block WindowsAPI's resource
// update functions keep at the end of the file (WindowsAPI.ReadResources).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Vestris.ResourceLib
{
    public static class ResourceUtil
    {
        public const ushort NEUTRALLANGID = 0;
    }

    /// <summary>A resource type or name; Id points to its text as the Win32 resource functions take it.</summary>
    public class ResourceId
    {
        private readonly string name;

        public ResourceId(string name)
        {
            this.name = name;
            Id = Marshal.StringToHGlobalUni(name);
        }

        public IntPtr Id { get; }

        public override string ToString()
        {
            return name;
        }
    }

    public class Resource
    {
        public ResourceId Name { get; set; }

        public ResourceId Type { get; set; }
    }

    public class GenericResource : Resource
    {
        public byte[] Data { get; set; }
    }

    public class ResourceInfo : IDisposable
    {
        private readonly Dictionary<string, List<Resource>> resources = new Dictionary<string, List<Resource>>();

        public void Load(string filename)
        {
            resources.Clear();
            foreach (var resource in WindowsAPI.WindowsAPI.ReadResources(filename, out _))
            {
                var separator = resource.Key.IndexOf('/');
                var type = resource.Key.Substring(0, separator);
                if (!resources.TryGetValue(type, out var list))
                {
                    resources[type] = list = new List<Resource>();
                }

                list.Add(new GenericResource { Type = new ResourceId(type), Name = new ResourceId(resource.Key.Substring(separator + 1)), Data = resource.Value });
            }
        }

        /// <summary>The resources of the given type; an empty list when the file has none.</summary>
        public List<Resource> this[string type]
        {
            get { return resources.TryGetValue(type, out var list) ? list : new List<Resource>(); }
        }

        public void Dispose()
        {
            resources.Clear();
        }
    }
}
