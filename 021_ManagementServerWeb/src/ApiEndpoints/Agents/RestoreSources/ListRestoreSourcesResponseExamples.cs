/*
 * Provides two sample responses for the OpenAPI documentation of the restore source listing: a
 * root listing with a single drive folder, and a folder listing with one file.
 */
using System;
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.Agents.RestoreSources
{
	internal class ListRestoreSourcesResponseExamples : OpenApiExamplesProvider<List<RestoreSourceListResult>>
	{
		private readonly SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider;

		public ListRestoreSourcesResponseExamples(SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
		{
			this.swaggerExampleQueryStringValuesProvider = swaggerExampleQueryStringValuesProvider;
		}

		public override IEnumerable<IOpenApiExample<List<RestoreSourceListResult>>> GetExamples()
		{
			// Used only as the file's Modified time in the second example.
			var dateTime = swaggerExampleQueryStringValuesProvider.DateTime;

			yield return new OpenApiExample<List<RestoreSourceListResult>>(
				"Restore sources from root", 
				new List<RestoreSourceListResult>
				{
					new RestoreSourceListResult
					{
						// At the root, Name and Path are the same drive path. Inside a folder,
						// Name is the leaf and Path is the full path.
						Name = @"C:\",
						Path = @"C:\",
						Type = BackupSourceType.Folder
					}
				});

			yield return new OpenApiExample<List<RestoreSourceListResult>>(
				"Restore sources in folder",
				new List<RestoreSourceListResult>
				{
					new RestoreSourceListResult
					{
						Name = "file to backup.txt",
						Path = @"C:\BackupSources\file to backup.txt",
						Type = BackupSourceType.File,
						SizeInBytes = 0,
						Modified = dateTime
					}
				});
		}
	}
}
