<?xml version="1.0" encoding="utf-8"?>
<!-- The body of a job report e-mail: header logo, summary, events, who generated it, company address
     and footer logo. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="html_summary.xslt"/>
  <xsl:include href="format_events_html.xslt"/>
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="generatedBy"/>
  <xsl:param name="addressText"/>
  <xsl:param name="headerLogoUrl"/>
  <xsl:param name="footerLogoUrl"/>

  <xsl:template match="/">
    <html>
      <body>
        <xsl:if test="$headerLogoUrl != ''">
          <img src="{$headerLogoUrl}" alt=""/>
        </xsl:if>
        <xsl:apply-templates select="summary" mode="summary"/>
        <xsl:apply-templates select="summary" mode="events"/>
        <p>
          <xsl:value-of select="$generatedBy"/>
        </p>
        <p>
          <xsl:value-of select="$addressText"/>
        </p>
        <xsl:if test="$footerLogoUrl != ''">
          <img src="{$footerLogoUrl}" alt=""/>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
