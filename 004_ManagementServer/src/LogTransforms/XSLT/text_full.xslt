<?xml version="1.0" encoding="utf-8"?>
<!-- The full plain-text report: summary, events and, when filesPath names the job's files.xml, the files. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="format_datetime.xslt"/>
  <xsl:include href="format_summary_text.xslt"/>
  <xsl:include href="format_events_text.xslt"/>
  <xsl:output method="text"/>
  <xsl:param name="filesPath"/>
  <xsl:param name="showFiles" select="'true'"/>
  <xsl:param name="date"/>

  <xsl:template match="/">
    <xsl:if test="$date != ''">
      <xsl:value-of select="concat($date, $newline)"/>
    </xsl:if>
    <xsl:apply-templates select="summary" mode="summary-text"/>
    <xsl:apply-templates select="summary" mode="events-text"/>
    <xsl:if test="$filesPath != '' and $showFiles = 'true'">
      <xsl:value-of select="concat($newline, 'Files', $newline)"/>
      <xsl:for-each select="document($filesPath)//file">
        <xsl:value-of select="concat(@seqNo, ' ', @path, ' ', size, $newline)"/>
      </xsl:for-each>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
