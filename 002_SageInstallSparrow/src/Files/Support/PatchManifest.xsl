<?xml version="1.0" encoding="utf-8"?>
<!-- Plain HTML view of a PatchManifest.xml: the patch, its products and their files. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>

  <xsl:template match="/Patch">
    <html>
      <head>
        <title><xsl:value-of select="@Name"/></title>
      </head>
      <body>
        <h1><xsl:value-of select="@Name"/></h1>
        <p><xsl:value-of select="@Description"/></p>
        <p>Version: <xsl:value-of select="@PatchVersion"/></p>
        <xsl:for-each select="Products/Product">
          <h2><xsl:value-of select="@Name"/></h2>
          <p>Found: <xsl:value-of select="@Found"/>, version: <xsl:value-of select="@Version"/></p>
          <table border="1">
            <tr>
              <th>Target</th>
              <th>Source version</th>
              <th>Target version</th>
              <th>Deployed</th>
            </tr>
            <xsl:for-each select="Files/PatchFile">
              <tr>
                <td><xsl:value-of select="@TargetFolder"/>\<xsl:value-of select="@TargetFile"/></td>
                <td><xsl:value-of select="@SourceVersion"/></td>
                <td><xsl:value-of select="@TargetVersion"/></td>
                <td><xsl:value-of select="@Deployed"/></td>
              </tr>
            </xsl:for-each>
          </table>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
