<?xml version="1.0" encoding="utf-8"?>
<!-- A job's events as plain text lines: time, type and message; the show* parameters choose the kinds. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:param name="showErrors" select="'true'"/>
  <xsl:param name="showWarnings" select="'true'"/>
  <xsl:param name="showMessages" select="'true'"/>
  <xsl:param name="showExceptions" select="'false'"/>
  <xsl:param name="processEvents" select="'true'"/>

  <xsl:template match="summary" mode="events-text">
    <xsl:if test="$processEvents = 'true'">
      <xsl:value-of select="concat($newline, 'Events', $newline)"/>
      <xsl:for-each select=".//error[$showErrors = 'true'] | .//exception[$showExceptions = 'true'] | .//warning[$showWarnings = 'true'] | .//info[$showMessages = 'true']">
        <xsl:call-template name="format-epoch">
          <xsl:with-param name="seconds" select="@timestamp"/>
        </xsl:call-template>
        <xsl:value-of select="concat(' ', local-name(), ': ', ., $newline)"/>
      </xsl:for-each>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
