/*
 * Supplies three sample responses for the OpenAPI documentation of the restore media listing, each
 * showing one level: media categories, a volume inside a category, and a backup set inside a
 * volume. The timestamp comes from the shared example values provider, so the volume name and the
 * CreatedOn fields share one value.
 */
using System;
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.Agents.RestoreMedia
{
	internal class ListRestoreMediaResponseExamples : OpenApiExamplesProvider<List<RestoreMediaListResult>>
	{
		private readonly SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider;

		public ListRestoreMediaResponseExamples(SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
		{
			this.swaggerExampleQueryStringValuesProvider = swaggerExampleQueryStringValuesProvider;
		}

		public override IEnumerable<IOpenApiExample<List<RestoreMediaListResult>>> GetExamples()
		{
			// Read once, so the volume name and both CreatedOn values within one enumeration use
			// the same instant.
			var dateTime = swaggerExampleQueryStringValuesProvider.DateTime;

			yield return new OpenApiExample<List<RestoreMediaListResult>>(
				"All restore media categories",
				new List<RestoreMediaListResult>
				{
					new RestoreMediaListResult
					{
						// Category entries set only Media, Type and Encrypted. Dates, sizes and
						// location are left unset.
						Media = "General",
						Type = Common.Models.Jobs.RestoreMediaType.Category,
						Encrypted = false,
					},
					new RestoreMediaListResult
					{
						Media = "Virtualization",
						Type = Common.Models.Jobs.RestoreMediaType.Category,
						Encrypted = false
					}
				});

			yield return new OpenApiExample<List<RestoreMediaListResult>>(
				"Volumes in restore media category",
				new List<RestoreMediaListResult>
				{
					new RestoreMediaListResult
					{
						// Formats the time as a 14-digit stamp of year, month, day, hour, minute
						// and second, appended after an underscore.
						Media = $"My Media_{dateTime:yyyyMMddHHmmss}",
						Type = Common.Models.Jobs.RestoreMediaType.Volume,
						CreatedOn = dateTime,
						DeviceLocation = string.Empty,
						Encrypted = false,
					}
				});

			yield return new OpenApiExample<List<RestoreMediaListResult>>(
				"Backup sets in volume",
				new List<RestoreMediaListResult>
				{
					new RestoreMediaListResult
					{
						Media = "Documents",
						Type = Common.Models.Jobs.RestoreMediaType.BackupSet,
						CreatedOn = dateTime,
						TotalFiles = 1,
						TotalBytes = 0,
						DeviceLocation = @"C:\Backups",
						Encrypted = false,
					}
				});
		}
	}
}
