<?xml version="1.0" encoding="utf-8"?>
<!-- Shared templates: epoch seconds as a UTC date and time, a number of seconds as h:mm:ss. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:template name="format-epoch">
    <xsl:param name="seconds"/>
    <xsl:choose>
      <xsl:when test="string(number($seconds)) = 'NaN'">
        <xsl:value-of select="$seconds"/>
      </xsl:when>
      <xsl:otherwise>
        <xsl:variable name="days" select="floor($seconds div 86400)"/>
        <xsl:variable name="time" select="$seconds - $days * 86400"/>
        <xsl:variable name="z" select="$days + 719468"/>
        <xsl:variable name="era" select="floor($z div 146097)"/>
        <xsl:variable name="doe" select="$z - $era * 146097"/>
        <xsl:variable name="yoe" select="floor(($doe - floor($doe div 1460) + floor($doe div 36524) - floor($doe div 146096)) div 365)"/>
        <xsl:variable name="doy" select="$doe - (365 * $yoe + floor($yoe div 4) - floor($yoe div 100))"/>
        <xsl:variable name="mp" select="floor((5 * $doy + 2) div 153)"/>
        <xsl:variable name="day" select="$doy - floor((153 * $mp + 2) div 5) + 1"/>
        <xsl:variable name="month" select="$mp + 3 - 12 * number($mp &gt;= 10)"/>
        <xsl:variable name="year" select="$yoe + $era * 400 + number($month &lt;= 2)"/>
        <xsl:value-of select="concat($year, '-', format-number($month, '00'), '-', format-number($day, '00'), ' ')"/>
        <xsl:call-template name="format-duration">
          <xsl:with-param name="seconds" select="$time"/>
        </xsl:call-template>
        <xsl:text> UTC</xsl:text>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="format-duration">
    <xsl:param name="seconds"/>
    <xsl:value-of select="concat(floor($seconds div 3600), ':', format-number(floor($seconds mod 3600 div 60), '00'), ':', format-number($seconds mod 60, '00'))"/>
  </xsl:template>
</xsl:stylesheet>
