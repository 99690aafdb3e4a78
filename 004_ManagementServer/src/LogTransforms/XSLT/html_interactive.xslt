<?xml version="1.0" encoding="utf-8"?>
<!-- The detailed HTML report: summary, events and, when filesPath names the job's files.xml, the
     files, each part in a section the reader can open and close. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="html_summary.xslt"/>
  <xsl:include href="format_events_html.xslt"/>
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="filesPath"/>
  <xsl:param name="showFiles" select="'true'"/>

  <xsl:template match="/">
    <html>
      <head>
        <title>Job log</title>
      </head>
      <body>
        <details open="open">
          <summary>Summary</summary>
          <xsl:apply-templates select="summary" mode="summary"/>
        </details>
        <details open="open">
          <summary>Events</summary>
          <xsl:apply-templates select="summary" mode="events"/>
        </details>
        <xsl:if test="$filesPath != '' and $showFiles = 'true'">
          <details>
            <summary>Files</summary>
            <table class="files">
              <tr>
                <th>#</th>
                <th>Path</th>
                <th>Size</th>
                <th>Modified</th>
              </tr>
              <xsl:for-each select="document($filesPath)//file">
                <tr>
                  <td>
                    <xsl:value-of select="@seqNo"/>
                  </td>
                  <td>
                    <xsl:value-of select="@path"/>
                  </td>
                  <td>
                    <xsl:value-of select="size"/>
                  </td>
                  <td>
                    <xsl:call-template name="format-epoch">
                      <xsl:with-param name="seconds" select="@modifiedDate"/>
                    </xsl:call-template>
                  </td>
                </tr>
              </xsl:for-each>
            </table>
          </details>
        </xsl:if>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
