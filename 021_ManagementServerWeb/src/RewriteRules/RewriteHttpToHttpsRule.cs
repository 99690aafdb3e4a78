/*
 * Sends a temporary redirect when a regex replacement changes the request's full display URL, and
 * then ends the response. Otherwise it lets the next rewrite rule run.
 */
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Rewrite;
using System;
using System.Text.RegularExpressions;

namespace ManagementServer.Web.RewriteRules
{
    public class RewriteHttpToHttpsRule : IRule
    {
        private readonly Regex regex;
        private readonly string replacement;
        private readonly RuleResult resultIfRewrite;
        public RewriteHttpToHttpsRule(string regex, string replacement, bool skipRemainingRules)
        {
            this.regex = new Regex(regex);
            this.replacement = replacement;
            this.resultIfRewrite = RuleResult.EndResponse;
        }
        public void ApplyRule(RewriteContext context)
        {
            var request = context.HttpContext.Request;
            // The display URL holds the scheme, host, path and query, so the pattern can match any
            // of them.
            var destinationString = request.GetDisplayUrl();
            var destinationUrl = regex.Replace(destinationString, replacement);
            // A URL that has not changed means nothing matched, so the request is not redirected
            // back to itself.
            var hasChanged = destinationString != destinationUrl;
            if (hasChanged)
            {
                // permanent: false sends status 302.
                context.HttpContext.Response.Redirect(destinationUrl, permanent: false);
                context.Result = resultIfRewrite;                    
                return;
            }

            context.Result = RuleResult.ContinueRules;
        }
    }
}
