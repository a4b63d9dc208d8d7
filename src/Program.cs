/*
 * Asks through a Yes/No/Cancel dialog whether to write or remove the game's registry key under the
 * current user, then reports success or the exception message. Yes stores this program's folder
 * and a zero DWORD; No deletes the whole key tree; Cancel, or closing the dialog, changes nothing.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

class Program
{
    static void Main()
    {
        string regPath = @"SOFTWARE\CANDYSOFT\KAKURENBO";
        // The program's own directory becomes the stored install folder, so the tool must run from
        // the game folder.
        string currentPath = AppDomain.CurrentDomain.BaseDirectory;
        
        // 弹出包含三个按钮的选择窗口
        DialogResult result = MessageBox.Show(
            "KAKURENBO 注册表修复工具\n\n当前路径: " + currentPath + 
            "\n\n【是(Y)】 - 写入/修复游戏注册表\n【否(N)】 - 彻底清理游戏注册表残留\n【取消】   - 退出程序", 
            "游戏环境配置", 
            MessageBoxButtons.YesNoCancel, 
            MessageBoxIcon.Information);

        try
        {
            // 1. 选“是”：修复/创建注册表
            if (result == DialogResult.Yes)
            {
                // 创建或打开注册表项 (使用 using 自动释放资源)
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regPath))
                {
                    key.SetValue("Install folder", currentPath, RegistryValueKind.String);
                    key.SetValue("Type", 0, RegistryValueKind.DWord);
                }
                
                MessageBox.Show("写入成功！\n游戏路径已成功配置为当前文件夹。", "操作成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // 2. 选“否”：清理删除注册表
            else if (result == DialogResult.No)
            {
                // 彻底删除整个 KAKURENBO 注册表项
                Registry.CurrentUser.DeleteSubKeyTree(regPath, false);
                
                // DeleteSubKeyTree was given false, so a missing key raises no error and this
                // message appears even when nothing was removed.
                MessageBox.Show("清理成功！\n该游戏的注册表信息已被彻底卸载。", "操作成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // 3. 选“取消”：什么都不做，直接退出
        }
        catch (Exception ex)
        {
            // A failed key creation, value write or deletion lands here, so the matching success
            // message is skipped.
            MessageBox.Show("操作失败: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
