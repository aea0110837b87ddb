<?xml version="1.0" encoding="utf-8"?>
<!-- Shows an update log (PatchLog/Entry) as a plain HTML table. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>

  <xsl:template match="/PatchLog">
    <html>
      <head>
        <title><xsl:value-of select="@Name"/> Log</title>
      </head>
      <body>
        <h1><xsl:value-of select="@Name"/> Log</h1>
        <table border="1" cellpadding="3" cellspacing="0">
          <tr>
            <th>Time</th>
            <th>Type</th>
            <th>Caption</th>
            <th>Text</th>
          </tr>
          <xsl:for-each select="Entry">
            <tr>
              <td><xsl:value-of select="@Time"/></td>
              <td><xsl:value-of select="@Type"/></td>
              <td><xsl:value-of select="@Caption"/></td>
              <td style="white-space: pre-wrap"><xsl:value-of select="."/></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
