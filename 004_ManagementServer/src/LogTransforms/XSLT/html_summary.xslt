<?xml version="1.0" encoding="utf-8"?>
<!-- A job's summary (summary.xml) as an HTML page: job, times and file and byte counts. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="format_datetime.xslt"/>
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="date"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>Job summary</title>
      </head>
      <body>
        <xsl:apply-templates select="summary" mode="summary"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="summary" mode="summary">
    <h2>
      <xsl:value-of select="concat(@type, ' job ', @name)"/>
    </h2>
    <xsl:if test="$date != ''">
      <p>
        <xsl:value-of select="$date"/>
      </p>
    </xsl:if>
    <table class="summary">
      <tr>
        <th>Started</th>
        <td>
          <xsl:call-template name="format-epoch">
            <xsl:with-param name="seconds" select="startTime"/>
          </xsl:call-template>
        </td>
      </tr>
      <tr>
        <th>Ended</th>
        <td>
          <xsl:call-template name="format-epoch">
            <xsl:with-param name="seconds" select="endTime"/>
          </xsl:call-template>
        </td>
      </tr>
      <tr>
        <th>Elapsed time</th>
        <td>
          <xsl:call-template name="format-duration">
            <xsl:with-param name="seconds" select="elapsedTime"/>
          </xsl:call-template>
        </td>
      </tr>
      <tr>
        <th>Files selected</th>
        <td>
          <xsl:value-of select="filesSelected"/>
        </td>
      </tr>
      <tr>
        <th>Bytes selected</th>
        <td>
          <xsl:value-of select="bytesSelected"/>
        </td>
      </tr>
      <tr>
        <th>Files completed</th>
        <td>
          <xsl:value-of select="filesCompleted"/>
        </td>
      </tr>
      <tr>
        <th>Bytes completed</th>
        <td>
          <xsl:value-of select="bytesCompleted"/>
        </td>
      </tr>
      <xsl:if test="compressionInfo">
        <tr>
          <th>Compression</th>
          <td>
            <xsl:value-of select="compressionInfo"/>
          </td>
        </tr>
      </xsl:if>
      <tr>
        <th>Errors</th>
        <td>
          <xsl:value-of select="count(.//error)"/>
        </td>
      </tr>
      <tr>
        <th>Warnings</th>
        <td>
          <xsl:value-of select="count(.//warning)"/>
        </td>
      </tr>
    </table>
  </xsl:template>
</xsl:stylesheet>
