/*
 * Cuts a DateTime down to whole seconds and keeps its Kind, e.g. 10:15:30.789 becomes
 * 10:15:30.000; null stays null.
 */
using AutoMapper;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	public class DateTimeTruncatedResolver : IValueConverter<DateTime?, DateTime?>,
											 IValueConverter<DateTime, DateTime>
	{
		public DateTime Convert(DateTime sourceMember, ResolutionContext context)
		{
			// The non-nullable overload wraps its value and reuses the nullable one, so .Value
			// never sees null.
			return Convert(new DateTime?(sourceMember), context).Value;
		}

		public DateTime? Convert(DateTime? sourceMember, ResolutionContext context)
		{
			if (!sourceMember.HasValue)
			{
				return null;
			}
			return new DateTime(sourceMember.Value.Ticks - (sourceMember.Value.Ticks % TimeSpan.TicksPerSecond), sourceMember.Value.Kind);
		}
	}
}
