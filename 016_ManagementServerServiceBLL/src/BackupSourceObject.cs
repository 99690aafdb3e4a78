/*
 * Plain settable record for one backup source entry: its kind, path, name, and nullable size in
 * bytes and modification time.
 */
using System;
using AutoMapper;
using ManagementServer.Database.Model;

// ReSharper disable once CheckNamespace

namespace ManagementServer.Service.BLL {
    public class BackupSourceObject {
        public BackupSourceObjectType Type { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public long? SizeInBytes { get; set; }
        public DateTime? Modified { get; set; }
    }
}
