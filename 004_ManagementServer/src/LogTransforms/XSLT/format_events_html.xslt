<?xml version="1.0" encoding="utf-8"?>
<!-- A job's events (error, exception, warning and info entries) as an HTML table; the show* parameters
     choose the kinds shown, processEvents='false' leaves the table out. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:param name="showErrors" select="'true'"/>
  <xsl:param name="showWarnings" select="'true'"/>
  <xsl:param name="showMessages" select="'true'"/>
  <xsl:param name="showExceptions" select="'false'"/>
  <xsl:param name="processEvents" select="'true'"/>

  <xsl:template match="summary" mode="events">
    <xsl:if test="$processEvents = 'true'">
      <h3>Events</h3>
      <table class="events">
        <tr>
          <th>Time</th>
          <th>Type</th>
          <th>Message</th>
        </tr>
        <xsl:for-each select=".//error[$showErrors = 'true'] | .//exception[$showExceptions = 'true'] | .//warning[$showWarnings = 'true'] | .//info[$showMessages = 'true']">
          <tr class="{local-name()}">
            <td>
              <xsl:call-template name="format-epoch">
                <xsl:with-param name="seconds" select="@timestamp"/>
              </xsl:call-template>
            </td>
            <td>
              <xsl:value-of select="local-name()"/>
            </td>
            <td>
              <xsl:value-of select="."/>
            </td>
          </tr>
        </xsl:for-each>
      </table>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
