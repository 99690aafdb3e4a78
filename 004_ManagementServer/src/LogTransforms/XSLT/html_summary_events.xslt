<?xml version="1.0" encoding="utf-8"?>
<!-- A job's summary followed by its events as an HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="html_summary.xslt"/>
  <xsl:include href="format_events_html.xslt"/>
  <xsl:output method="html" indent="yes"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>Job log</title>
      </head>
      <body>
        <xsl:apply-templates select="summary" mode="summary"/>
        <xsl:apply-templates select="summary" mode="events"/>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
