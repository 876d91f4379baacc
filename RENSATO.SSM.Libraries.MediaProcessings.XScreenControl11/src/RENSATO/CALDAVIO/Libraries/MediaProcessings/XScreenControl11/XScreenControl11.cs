/*
 * Builds the XScreen context menus, wires their click handlers, and hooks the control's mouse and
 * drag events; an Image Filter submenu is added only when image-filter plug-ins are found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RENSATO.SSM.Libraries.DataStructure;
using RENSATO.SSM.Libraries.MediaProcessings.XTileControl11;
using RENSATO.SSM.Libraries.MediaProcessings.PlugIn;

namespace RENSATO.SSM.Libraries.MediaProcessings.XScreenControl11
{
	/// <summary>
	/// XScreen의 개요에 대한 요약 설명입니다.
	/// </summary>
	public partial class XScreen : MediatorParticipant
	{
        /// <summary>
        /// The plug-in list is read once and checked twice: once to fill the filter submenu and
        /// once to add that submenu to the tile menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_Menu_Properties = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Speaker = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Mic = new System.Windows.Forms.ToolStripMenuItem();
            this.m_TileMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_Menu_MediaClose = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_LivePlayback = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_SynchronizedPlayback = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_OSD = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Capture = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Print = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Record = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_DeviceRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_Menu_AspectRatio = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_RealSize = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_DeviceAlarmReset = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Flip = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_TileSize = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_1X = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_2X = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_3X = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_ExtAux = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Aux1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Aux2 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Aux3 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Aux4 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Aux5 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Aux6 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Heater = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_360 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_Panorama = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_DoublePanorama = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_Quad = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_SR = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_360_3R = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_SP_2R = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_Dewarp = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Fisheye_360_8R = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_URL = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_ImageFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefog = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogOff = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogAuto = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_2 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_3 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_4 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_5 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_6 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_7 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_8 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_9 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_CamDefogManual_10 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile1 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile2 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile3 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile4 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile5 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile6 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile7 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile8 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile9 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile10 = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Video_Profile_Auto = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_TileMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // m_Menu_Play_Profile
            //
            this.m_Menu_Play_Profile = new ToolStripMenuItem();
            this.m_Menu_Play_Profile_None = new ToolStripMenuItem();
            this.m_Menu_Play_Profile_High = new ToolStripMenuItem();
            this.m_Menu_Play_Profile_Medium = new ToolStripMenuItem();
            this.m_Menu_Play_Profile_Low = new ToolStripMenuItem();
            this.m_FigureMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_Menu_FigureEvent = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_FigureTime = new System.Windows.Forms.ToolStripMenuItem();
            this.m_Menu_FigureDelete = new System.Windows.Forms.ToolStripMenuItem();
            //
            // m_Menu_1X
            // 
            this.m_Menu_1X.Name = "m_Menu_1X";
            this.m_Menu_1X.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_1X.Text = "1X";
            this.m_Menu_1X.Click += new System.EventHandler(this.Menu_1X_Click);
            // 
            // m_Menu_2X
            // 
            this.m_Menu_2X.Name = "m_Menu_2X";
            this.m_Menu_2X.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_2X.Text = "2X";
            this.m_Menu_2X.Click += new System.EventHandler(this.Menu_2X_Click);
            // 
            // m_Menu_3X
            // 
            this.m_Menu_3X.Name = "m_Menu_3X";
            this.m_Menu_3X.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_3X.Text = "3X";
            this.m_Menu_3X.Click += new System.EventHandler(this.Menu_3X_Click);
            // 
            // m_Menu_TileSize
            // 
            this.m_Menu_TileSize.Name = "m_Menu_TileSize";
            this.m_Menu_TileSize.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_TileSize.Text = "Tile Size";
            this.m_Menu_TileSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_Menu_1X,
            this.m_Menu_2X,
            this.m_Menu_3X});
            // 
            // m_Menu_Properties
            // 
            this.m_Menu_Properties.Name = "m_Menu_Properties";
            this.m_Menu_Properties.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Properties.Text = "Properties";
            this.m_Menu_Properties.Click += new System.EventHandler(this.Menu_Properties_Click);
            // 
            // m_Menu_Speaker
            // 
            this.m_Menu_Speaker.Name = "m_Menu_Speaker";
            this.m_Menu_Speaker.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Speaker.Text = "Speaker";
            this.m_Menu_Speaker.Click += new System.EventHandler(this.Menu_Speaker_Click);
            // 
            // m_Menu_Mic
            // 
            this.m_Menu_Mic.Name = "m_Menu_Mic";
            this.m_Menu_Mic.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Mic.Text = "Mic";
            this.m_Menu_Mic.Click += new System.EventHandler(this.Menu_Mic_Click);
            //
            // m_Menu_ExtAux
            // 
            this.m_Menu_ExtAux.Name = "m_Menu_ExtAux";
            this.m_Menu_ExtAux.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_ExtAux.Text = "AUX 제어";
            this.m_Menu_ExtAux.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.m_Menu_Aux1, this.m_Menu_Aux2, this.m_Menu_Aux3, this.m_Menu_Aux4, this.m_Menu_Aux5, this.m_Menu_Aux6 });
            // 
            // m_Menu_Aux1
            // 
            this.m_Menu_Aux1.Name = "m_Menu_Aux1";
            this.m_Menu_Aux1.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Aux1.Text = "AUX 1";
            this.m_Menu_Aux1.Click += new System.EventHandler(this.m_Menu_Aux1_Click);
            // 
            // m_Menu_Aux2
            // 
            this.m_Menu_Aux2.Name = "m_Menu_Aux2";
            this.m_Menu_Aux2.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Aux2.Text = "AUX 2";
            this.m_Menu_Aux2.Click += new System.EventHandler(this.m_Menu_Aux2_Click);
            // 
            // m_Menu_Aux3
            // 
            this.m_Menu_Aux3.Name = "m_Menu_Aux3";
            this.m_Menu_Aux3.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Aux3.Text = "AUX 3";
            this.m_Menu_Aux3.Click += new System.EventHandler(this.m_Menu_Aux3_Click);
            // 
            // m_Menu_Aux4
            // 
            this.m_Menu_Aux4.Name = "m_Menu_Aux4";
            this.m_Menu_Aux4.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Aux4.Text = "AUX 4";
            this.m_Menu_Aux4.Click += new System.EventHandler(this.m_Menu_Aux4_Click);
            // 
            // m_Menu_Aux5
            // 
            this.m_Menu_Aux5.Name = "m_Menu_Aux5";
            this.m_Menu_Aux5.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Aux5.Text = "AUX 5";
            this.m_Menu_Aux5.Click += new System.EventHandler(this.m_Menu_Aux5_Click);
            // 
            // m_Menu_Aux6
            // 
            this.m_Menu_Aux6.Name = "m_Menu_Aux6";
            this.m_Menu_Aux6.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Aux6.Text = "AUX 6";
            this.m_Menu_Aux6.Click += new System.EventHandler(this.m_Menu_Aux6_Click);
            //
            // m_Menu_Heater
            //
            this.m_Menu_Heater.Name = "m_Menu_Heater";
            this.m_Menu_Heater.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Heater.Text = "Heater 제어";
            this.m_Menu_Heater.DropDownItemClicked += new ToolStripItemClickedEventHandler(m_Menu_Heater_DropDownItemClicked);

            // 
            // m_Menu_Fisheye
            // 
            this.m_Menu_Fisheye.Name = "m_Menu_Fisheye";
            this.m_Menu_Fisheye.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye.Text = "Fisheye";
            this.m_Menu_Fisheye.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                        this.m_Menu_Fisheye_Dewarp,
                                        this.m_Menu_Fisheye_360,
                                        this.m_Menu_Fisheye_SR,
										this.m_Menu_Fisheye_Quad,
										this.m_Menu_Fisheye_360_3R,
                                        this.m_Menu_Fisheye_360_8R,
										this.m_Menu_Fisheye_Panorama,
                                        this.m_Menu_Fisheye_DoublePanorama,
										this.m_Menu_Fisheye_SP_2R});
            // 
            // m_Menu_Fisheye_Dewarp
            // 
            this.m_Menu_Fisheye_Dewarp.Name = "m_Menu_Fisheye_Dewarp";
            this.m_Menu_Fisheye_Dewarp.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_Dewarp.Text = "Dewarp";
            this.m_Menu_Fisheye_Dewarp.Click += new System.EventHandler(this.Menu_Fisheye_Dewarp);
            // 
            // m_Menu_Fisheye_360
            // 
            this.m_Menu_Fisheye_360.Name = "m_Menu_Fisheye_360";
            this.m_Menu_Fisheye_360.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_360.Text = "360";
            this.m_Menu_Fisheye_360.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_360);
            // 
            // m_Menu_Fisheye_Panorama
            // 
            this.m_Menu_Fisheye_Panorama.Name = "m_Menu_Fisheye_Panorama";
            this.m_Menu_Fisheye_Panorama.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_Panorama.Text = "Panorama";
            this.m_Menu_Fisheye_Panorama.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_Panorama);
            // 
            // m_Menu_Fisheye_DoublePanorama
            // 
            this.m_Menu_Fisheye_DoublePanorama.Name = "m_Menu_Fisheye_DoublePanorama";
            this.m_Menu_Fisheye_DoublePanorama.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_DoublePanorama.Text = "DoublePanorama";
            this.m_Menu_Fisheye_DoublePanorama.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_DoublePanorama);
            // 
            // m_Menu_Fisheye_Quad
            // 
            this.m_Menu_Fisheye_Quad.Name = "m_Menu_Fisheye_Quad";
            this.m_Menu_Fisheye_Quad.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_Quad.Text = "Quad";
            this.m_Menu_Fisheye_Quad.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_Quad);
            // 
            // m_Menu_Fisheye_SR
            // 
            this.m_Menu_Fisheye_SR.Name = "m_Menu_Fisheye_SR";
            this.m_Menu_Fisheye_SR.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_SR.Text = "SR";
            this.m_Menu_Fisheye_SR.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_SR);
            // 
            // m_Menu_Fisheye_360_3R
            // 
            this.m_Menu_Fisheye_360_3R.Name = "m_Menu_Fisheye_360_3R";
            this.m_Menu_Fisheye_360_3R.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_360_3R.Text = "360_3R";
            this.m_Menu_Fisheye_360_3R.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_360_3R);
            // 
            // m_Menu_Fisheye_360_8R
            // 
            this.m_Menu_Fisheye_360_8R.Name = "m_Menu_Fisheye_360_8R";
            this.m_Menu_Fisheye_360_8R.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_360_8R.Text = "360_8R";
            this.m_Menu_Fisheye_360_8R.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_360_8R);
            // 
            // m_Menu_Fisheye_SP_2R
            // 
            this.m_Menu_Fisheye_SP_2R.Name = "m_Menu_Fisheye_SP_2R";
            this.m_Menu_Fisheye_SP_2R.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Fisheye_SP_2R.Text = "SP_2R";
            this.m_Menu_Fisheye_SP_2R.Click += new System.EventHandler(this.Menu_Fisheye_ViewMode_SP_2R);
            // 
            // m_Menu_CamDefog
            // 
            this.m_Menu_CamDefog.Name = "m_Menu_CamDefog";
            this.m_Menu_CamDefog.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefog.Text = "Defog";
            this.m_Menu_CamDefog.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                        this.m_Menu_CamDefogOff,
                                        this.m_Menu_CamDefogAuto,
                                        this.m_Menu_CamDefogManual_1,
                                        this.m_Menu_CamDefogManual_2,
										this.m_Menu_CamDefogManual_3,
                                        this.m_Menu_CamDefogManual_4,
										this.m_Menu_CamDefogManual_5,
                                        this.m_Menu_CamDefogManual_6,
										this.m_Menu_CamDefogManual_7,
                                        this.m_Menu_CamDefogManual_8,
                                        this.m_Menu_CamDefogManual_9,
                                        this.m_Menu_CamDefogManual_10});
            // 
            // m_Menu_CamDefogOff
            // 
            this.m_Menu_CamDefogOff.Name = "m_Menu_CamDefogOff";
            this.m_Menu_CamDefogOff.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogOff.Text = "Defog Off";
            this.m_Menu_CamDefogOff.Click += new System.EventHandler(this.Menu_CamDefogOff_Click);
            // 
            // m_Menu_CamDefogAuto
            // 
            this.m_Menu_CamDefogAuto.Name = "m_Menu_CamDefogAuto";
            this.m_Menu_CamDefogAuto.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogAuto.Text = "Defog Auto";
            this.m_Menu_CamDefogAuto.Click += new System.EventHandler(this.Menu_CamDefogAuto_Click);
            // 
            // m_Menu_CamDefogManual_1
            // 
            this.m_Menu_CamDefogManual_1.Name = "m_Menu_CamDefogManual_1";
            this.m_Menu_CamDefogManual_1.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_1.Text = "1";
            this.m_Menu_CamDefogManual_1.Click += new System.EventHandler(this.Menu_CamDefogManual_1_Click);
            // 
            // m_Menu_CamDefogManual_2
            // 
            this.m_Menu_CamDefogManual_2.Name = "m_Menu_CamDefogManual_2";
            this.m_Menu_CamDefogManual_2.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_2.Text = "2";
            this.m_Menu_CamDefogManual_2.Click += new System.EventHandler(this.Menu_CamDefogManual_2_Click);
            // 
            // m_Menu_CamDefogManual_3
            // 
            this.m_Menu_CamDefogManual_3.Name = "m_Menu_CamDefogManual_3";
            this.m_Menu_CamDefogManual_3.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_3.Text = "3";
            this.m_Menu_CamDefogManual_3.Click += new System.EventHandler(this.Menu_CamDefogManual_3_Click);
            // 
            // m_Menu_CamDefogManual_4
            // 
            this.m_Menu_CamDefogManual_4.Name = "m_Menu_CamDefogManual_4";
            this.m_Menu_CamDefogManual_4.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_4.Text = "4";
            this.m_Menu_CamDefogManual_4.Click += new System.EventHandler(this.Menu_CamDefogManual_4_Click);
            // 
            // m_Menu_CamDefogManual_5
            // 
            this.m_Menu_CamDefogManual_5.Name = "m_Menu_CamDefogManual_5";
            this.m_Menu_CamDefogManual_5.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_5.Text = "5";
            this.m_Menu_CamDefogManual_5.Click += new System.EventHandler(this.Menu_CamDefogManual_5_Click);
            // 
            // m_Menu_CamDefogManual_6
            // 
            this.m_Menu_CamDefogManual_6.Name = "m_Menu_CamDefogManual_6";
            this.m_Menu_CamDefogManual_6.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_6.Text = "6";
            this.m_Menu_CamDefogManual_6.Click += new System.EventHandler(this.Menu_CamDefogManual_6_Click);
            // 
            // m_Menu_CamDefogManual_7
            // 
            this.m_Menu_CamDefogManual_7.Name = "m_Menu_CamDefogManual_7";
            this.m_Menu_CamDefogManual_7.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_7.Text = "7";
            this.m_Menu_CamDefogManual_7.Click += new System.EventHandler(this.Menu_CamDefogManual_7_Click);
            // 
            // m_Menu_CamDefogManual_8
            // 
            this.m_Menu_CamDefogManual_8.Name = "m_Menu_CamDefogManual_8";
            this.m_Menu_CamDefogManual_8.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_8.Text = "8";
            this.m_Menu_CamDefogManual_8.Click += new System.EventHandler(this.Menu_CamDefogManual_8_Click);
            // 
            // m_Menu_CamDefogManual_9
            // 
            this.m_Menu_CamDefogManual_9.Name = "m_Menu_CamDefogManual_9";
            this.m_Menu_CamDefogManual_9.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_9.Text = "9";
            this.m_Menu_CamDefogManual_9.Click += new System.EventHandler(this.Menu_CamDefogManual_9_Click);
            // 
            // m_Menu_CamDefogManual_10
            // 
            this.m_Menu_CamDefogManual_10.Name = "m_Menu_CamDefogManual_10";
            this.m_Menu_CamDefogManual_10.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_CamDefogManual_10.Text = "10";
            this.m_Menu_CamDefogManual_10.Click += new System.EventHandler(this.Menu_CamDefogManual_10_Click);

            List<string> plugin_list = PlugInCenter.GetPlugInList(PLUGIN_TYPE.IMAGEFILTER);
            if (plugin_list.Count > 0)
            {
                // 
                // m_Menu_ImageFilter
                //
                this.m_Menu_ImageFilter.Name = "m_Menu_ImageFilter";
                this.m_Menu_ImageFilter.Size = new System.Drawing.Size(171, 22);
                this.m_Menu_ImageFilter.Text = "Image Filter";

                ToolStripItem[] subItem = new ToolStripItem[plugin_list.Count];
                for (int i = 0; i < plugin_list.Count; i++)
                {
                    string item = plugin_list[i];
                    subItem[i] = new ToolStripMenuItem();
                    subItem[i].Name = item;
                    subItem[i].Size = new System.Drawing.Size(171, 22);
                    subItem[i].Text = item;
                    subItem[i].Click += new EventHandler(this.Menu_Image_Processing_Filter);
                }

                this.m_Menu_ImageFilter.DropDownItems.AddRange(subItem);
            }

            // 
            // m_Menu_URL
            // 
            this.m_Menu_URL.Name = "m_Menu_URL";
            this.m_Menu_URL.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_URL.Text = "Open WebPage";
            this.m_Menu_URL.Click += new System.EventHandler(this.Menu_URL_Click);

            // 
            // m_Menu_MediaClose
            // 
            this.m_Menu_MediaClose.Name = "m_Menu_MediaClose";
            this.m_Menu_MediaClose.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_MediaClose.Text = "영상창 삭제";
            this.m_Menu_MediaClose.Click += new System.EventHandler(this.Menu_MediaClose_Click);
            //
            // Menu_LivePlayback
            //
            this.m_Menu_LivePlayback.Name = "m_Menu_LivePlayback";
            this.m_Menu_LivePlayback.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_LivePlayback.Text = "플레이백";
            this.m_Menu_LivePlayback.Click += new System.EventHandler(this.m_Menu_LivePlayback_Click);
            //
            // m_Menu_SynchronizedPlayback
            //
            this.m_Menu_SynchronizedPlayback.Name = "m_Menu_SynchronizedPlayback";
            this.m_Menu_SynchronizedPlayback.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_SynchronizedPlayback.Text = "동시간 재생";
            this.m_Menu_SynchronizedPlayback.Click += new System.EventHandler(this.m_Menu_SynchronizedPlayback_Click);
            // 
            // m_Menu_OSD
            // 
            this.m_Menu_OSD.Name = "m_Menu_OSD";
            this.m_Menu_OSD.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_OSD.Text = "OSD";
            this.m_Menu_OSD.Click += new System.EventHandler(this.Menu_OSD_Click);
            // 
            // m_Menu_Capture
            // 
            this.m_Menu_Capture.Name = "m_Menu_Capture";
            this.m_Menu_Capture.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Capture.Text = "Capture";
            this.m_Menu_Capture.Click += new System.EventHandler(this.Menu_Capture_Click);
            // 
            // m_Menu_Print
            // 
            this.m_Menu_Print.Name = "m_Menu_Print";
            this.m_Menu_Print.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Print.Text = "Print";
            this.m_Menu_Print.Click += new System.EventHandler(this.Menu_Print_Click);
            // 
            // m_Menu_Record
            // 
            this.m_Menu_Record.Name = "m_Menu_Record";
            this.m_Menu_Record.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Record.Text = "REC";
            this.m_Menu_Record.Click += new System.EventHandler(this.Menu_Record_Click);
            // 
            // m_Menu_DeviceRecord
            // 
            this.m_Menu_DeviceRecord.Name = "m_Menu_DeviceRecord";
            this.m_Menu_DeviceRecord.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_DeviceRecord.Text = "Device REC";
            this.m_Menu_DeviceRecord.Click += new System.EventHandler(this.Menu_DeviceRecord_Click);
            // 
            // m_Menu_Separator1
            // 
            this.m_Menu_Separator1.Name = "m_Menu_Separator1";
            this.m_Menu_Separator1.Size = new System.Drawing.Size(168, 6);
            // 
            // m_Menu_AspectRatio
            // 
            this.m_Menu_AspectRatio.Name = "m_Menu_AspectRatio";
            this.m_Menu_AspectRatio.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_AspectRatio.Text = "Keep Aspect Ratio";
            this.m_Menu_AspectRatio.Click += new System.EventHandler(this.Menu_AspectRatio_Click);
            // 
            // m_Menu_RealSize
            // 
            this.m_Menu_RealSize.Name = "m_Menu_OriginalSize";
            this.m_Menu_RealSize.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_RealSize.Text = "Real Size";
            this.m_Menu_RealSize.Click += new System.EventHandler(this.Menu_RealSize_Click);
            //
            // m_Menu_DeviceAlarmReset
            //
            this.m_Menu_DeviceAlarmReset.Name = "m_Menu_Device_Alarm_Reset";
            this.m_Menu_DeviceAlarmReset.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_DeviceAlarmReset.Text = "Device Alarm Reset";
            this.m_Menu_DeviceAlarmReset.Click += new System.EventHandler(this.Menu_DeviceAlarmReset_Click);
            // 
            // m_Menu_Flip
            // 
            this.m_Menu_Flip.Name = "m_Menu_Flip";
            this.m_Menu_Flip.Size = new System.Drawing.Size(171, 22);
            this.m_Menu_Flip.Text = "Flip";
            this.m_Menu_Flip.Click += new System.EventHandler(this.Menu_Flip_Click);
            //
            // Menu_Video_Profile
            // 
            this.m_Menu_Video_Profile.Name = "m_Menu_Video";
            this.m_Menu_Video_Profile.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_Video_Profile.Visible = true;
            this.m_Menu_Video_Profile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                        this.m_Menu_Video_Profile_Auto,
                                        this.m_Menu_Video_Profile1,
                                        this.m_Menu_Video_Profile2,
                                        this.m_Menu_Video_Profile3,
										this.m_Menu_Video_Profile4,
                                        this.m_Menu_Video_Profile5,
										this.m_Menu_Video_Profile6,
                                        this.m_Menu_Video_Profile7,
                                        this.m_Menu_Video_Profile8,
                                        this.m_Menu_Video_Profile9,
                                        this.m_Menu_Video_Profile10 });
            this.m_Menu_Video_Profile.DropDownItemClicked += new ToolStripItemClickedEventHandler(m_Menu_Video_Profile_DropDownItemClicked);
            // 
            // m_TileMenu
            // 
            List<ToolStripItem> list = new List<ToolStripItem>();
            list.Add(this.m_Menu_Play_Profile);
            list.Add(this.m_Menu_Play_Profile);
            list.Add(this.m_Menu_MediaClose);
            list.Add(this.m_Menu_LivePlayback);
            list.Add(this.m_Menu_SynchronizedPlayback);

            list.Add(this.m_Menu_OSD);
            list.Add(this.m_Menu_Capture);
            list.Add(this.m_Menu_Print);
            list.Add(this.m_Menu_Record);
			list.Add(this.m_Menu_DeviceRecord);
            list.Add(this.m_Menu_Speaker);
            list.Add(this.m_Menu_Mic);
            list.Add(this.m_Menu_Separator1);
			list.Add(this.m_Menu_AspectRatio);
            list.Add(this.m_Menu_RealSize);
			list.Add(this.m_Menu_Flip);
			list.Add(this.m_Menu_TileSize);
			list.Add(this.m_Menu_Fisheye);
			list.Add(this.m_Menu_CamDefog);
			if(plugin_list.Count>0)
				list.Add(this.m_Menu_ImageFilter);
			list.Add(this.m_Menu_Separator2);
			list.Add(this.m_Menu_DeviceAlarmReset);
            list.Add(this.m_Menu_Video_Profile);
			list.Add(this.m_Menu_Properties);
            
            this.m_TileMenu.Items.AddRange(list.ToArray());


			this.m_TileMenu.Name = "m_TileMenu";
            this.m_TileMenu.Size = new System.Drawing.Size(172, 324);
            // 
            // m_Menu_Play_Profile_None
            // 
            this.m_Menu_Play_Profile_None.Name = "m_Menu_Play_Profile_None";
            this.m_Menu_Play_Profile_None.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_Play_Profile_None.Click += new System.EventHandler(m_Menu_Play_Profile_None_Click);
            this.m_Menu_Play_Profile_High.Name = "m_Menu_Play_Profile_High";
            this.m_Menu_Play_Profile_High.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_Play_Profile_High.Click += new System.EventHandler(m_Menu_Play_Profile_High_Click);
            this.m_Menu_Play_Profile_Medium.Name = "m_Menu_Play_Profile_Medium";
            this.m_Menu_Play_Profile_Medium.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_Play_Profile_Medium.Click += new System.EventHandler(m_Menu_Play_Profile_Medium_Click);
            this.m_Menu_Play_Profile_Low.Name = "m_Menu_Play_Profile_Low";
            this.m_Menu_Play_Profile_Low.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_Play_Profile_Low.Click += new System.EventHandler(m_Menu_Play_Profile_Low_Click);
            this.m_Menu_Play_Profile.Name = "m_Menu_Play_Profile";
            this.m_Menu_Play_Profile.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_Play_Profile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                        this.m_Menu_Play_Profile_None,
                                        this.m_Menu_Play_Profile_High,
                                        this.m_Menu_Play_Profile_Medium,
                                        this.m_Menu_Play_Profile_Low});

            // 
            // m_FigureMenu
            // 
            this.m_FigureMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.m_Menu_FigureEvent, 
                                                                                        this.m_Menu_FigureTime,
                                                                                        this.m_Menu_FigureDelete });
            this.m_FigureMenu.Name = "m_FigureMenu";
            this.m_FigureMenu.Size = new System.Drawing.Size(172, 324);
            // 
            // m_Menu_Separator2
            // 
            this.m_Menu_Separator2.Name = "m_Menu_Separator2";
            this.m_Menu_Separator2.Size = new System.Drawing.Size(168, 6);
            // 
            // m_Menu_FigureDelete
            // 
            this.m_Menu_FigureDelete.Name = "m_Menu_FigureDelete";
            this.m_Menu_FigureDelete.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_FigureDelete.Click += new EventHandler(this.m_Menu_FigureDelete_Click);

            this.m_Menu_FigureEvent.Name = "m_Menu_FigureEvent";
            this.m_Menu_FigureEvent.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_FigureEvent.Click += new EventHandler(this.m_Menu_FigureEvent_Click);

            this.m_Menu_FigureTime.Name = "m_Menu_FigureTime";
            this.m_Menu_FigureTime.Size = new System.Drawing.Size(168, 6);
            this.m_Menu_FigureTime.Click += new EventHandler(this.m_Menu_FigureTime_Click);

            // 
            // XScreen
            // 
            this.AllowDrop = true;
            this.Font = new System.Drawing.Font(CommUtil.GetDefaultFont(), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "XScreen";
            this.Size = new System.Drawing.Size(800, 700);
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.XScreen_MouseWheel);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.XScreen_DragOver);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.XScreen_MouseMove);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.XScreen_MouseDoubleClick);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.XScreen_DragDrop);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.XScreen_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.XScreen_MouseUp);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.XScreen_MouseClick);
            this.MouseLeave += new System.EventHandler(this.XScreen_MouseLeave);
            this.m_TileMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
