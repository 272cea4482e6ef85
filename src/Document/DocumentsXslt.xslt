<?xml version="1.0" encoding="utf-8"?>
<!-- Turns the serialized Documents into XSL-FO: one block a document, holding a link to its file. -->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:fo="http://www.w3.org/1999/XSL/Format">
    <xsl:template match="/Documents">
        <fo:root>
            <fo:layout-master-set>
                <fo:simple-page-master master-name="page" page-width="8.5in" page-height="11in" margin="1in">
                    <fo:region-body />
                </fo:simple-page-master>
            </fo:layout-master-set>
            <fo:page-sequence master-reference="page">
                <fo:flow flow-name="xsl-region-body">
                    <xsl:for-each select="Document/DocumentDetail">
                        <fo:block>
                            <fo:basic-link external-destination="{@FileName}">
                                <xsl:value-of select="@Name" />
                            </fo:basic-link>
                        </fo:block>
                    </xsl:for-each>
                </fo:flow>
            </fo:page-sequence>
        </fo:root>
    </xsl:template>
</xsl:stylesheet>
