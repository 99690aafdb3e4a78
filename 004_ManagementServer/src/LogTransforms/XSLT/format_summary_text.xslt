<?xml version="1.0" encoding="utf-8"?>
<!-- A job's summary as plain text lines. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:variable name="newline" select="'&#10;'"/>

  <xsl:template match="summary" mode="summary-text">
    <xsl:value-of select="concat(@type, ' job ', @name, $newline)"/>
    <xsl:text>Started: </xsl:text>
    <xsl:call-template name="format-epoch">
      <xsl:with-param name="seconds" select="startTime"/>
    </xsl:call-template>
    <xsl:value-of select="concat($newline, 'Ended: ')"/>
    <xsl:call-template name="format-epoch">
      <xsl:with-param name="seconds" select="endTime"/>
    </xsl:call-template>
    <xsl:value-of select="concat($newline, 'Elapsed time: ')"/>
    <xsl:call-template name="format-duration">
      <xsl:with-param name="seconds" select="elapsedTime"/>
    </xsl:call-template>
    <xsl:value-of select="concat($newline, 'Files selected: ', filesSelected, $newline)"/>
    <xsl:value-of select="concat('Bytes selected: ', bytesSelected, $newline)"/>
    <xsl:value-of select="concat('Files completed: ', filesCompleted, $newline)"/>
    <xsl:value-of select="concat('Bytes completed: ', bytesCompleted, $newline)"/>
    <xsl:if test="compressionInfo">
      <xsl:value-of select="concat('Compression: ', compressionInfo, $newline)"/>
    </xsl:if>
    <xsl:value-of select="concat('Errors: ', count(.//error), $newline)"/>
    <xsl:value-of select="concat('Warnings: ', count(.//warning), $newline)"/>
  </xsl:template>
</xsl:stylesheet>
