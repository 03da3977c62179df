-- Cơ sở dữ liệu QLCUAHANGLINHKIEN: các bảng, thủ tục và dữ liệu mẫu
CREATE DATABASE QLCUAHANGLINHKIEN
GO
USE QLCUAHANGLINHKIEN
GO
CREATE TABLE LOAIHANG (MaLoai nvarchar(10) PRIMARY KEY, TenLoai nvarchar(50));
CREATE TABLE NHASANXUAT (MaNSX nvarchar(10) PRIMARY KEY, TenNSX nvarchar(50));
CREATE TABLE NUOCSX (MaNuocSX nvarchar(10) PRIMARY KEY, TenNuocSX nvarchar(50));
CREATE TABLE MATHANG (
    MaMH nvarchar(10) PRIMARY KEY,
    TenMH nvarchar(100),
    MaLoai nvarchar(10) REFERENCES LOAIHANG(MaLoai),
    MaNSX nvarchar(10) REFERENCES NHASANXUAT(MaNSX),
    GiaMua float,
    GiaBan float,
    Thue real,
    TGBaohanh int,
    MaNuocSX nvarchar(10) REFERENCES NUOCSX(MaNuocSX));
CREATE TABLE KHUYENMAI (MaMH nvarchar(10), NgayBatDau datetime, NgayKetThuc datetime, GiamGia float DEFAULT 0, QuaTang nvarchar(100) DEFAULT '');
CREATE TABLE KHACHHANG (MaKH nvarchar(10) PRIMARY KEY, TenKH nvarchar(50), DiaChi nvarchar(100), DienThoai nvarchar(20), CMND nvarchar(20));
CREATE TABLE NHANVIEN (MaNV nvarchar(10) PRIMARY KEY, TenNV nvarchar(50));
CREATE TABLE PHIEUNHAP (MaPN nvarchar(10) PRIMARY KEY, NgayNhap datetime);
CREATE TABLE PHIEUXUAT (MaPX nvarchar(10) PRIMARY KEY, NgayXuat datetime);
GO
CREATE PROCEDURE insertMH @mamh nvarchar(10), @maloai nvarchar(10), @tenmh nvarchar(100), @mansx nvarchar(10),
    @giamua float, @giaban float, @thue real, @tgbaohanh int, @manuocsx nvarchar(10)
AS
INSERT INTO MATHANG (MaMH, TenMH, MaLoai, MaNSX, GiaMua, GiaBan, Thue, TGBaohanh, MaNuocSX)
VALUES (@mamh, @tenmh, @maloai, @mansx, @giamua, @giaban, @thue, @tgbaohanh, @manuocsx);
GO
CREATE PROCEDURE updateMH @mamh_prev nvarchar(10), @mamh nvarchar(10), @maloai nvarchar(10), @tenmh nvarchar(100), @mansx nvarchar(10),
    @giamua float, @giaban float, @thue real, @tgbaohanh int, @manuocsx nvarchar(10)
AS
UPDATE MATHANG SET MaMH = @mamh, TenMH = @tenmh, MaLoai = @maloai, MaNSX = @mansx, GiaMua = @giamua,
    GiaBan = @giaban, Thue = @thue, TGBaohanh = @tgbaohanh, MaNuocSX = @manuocsx
WHERE MaMH = @mamh_prev
GO
CREATE PROCEDURE deleteMH @mamh nvarchar(10)
AS
DELETE FROM MATHANG WHERE MaMH = @mamh
GO
INSERT INTO LOAIHANG VALUES (N'LH0001', N'Bo mạch chủ'), (N'LH0002', N'Ổ cứng'), (N'LH0003', N'Bộ nhớ RAM');
INSERT INTO NHASANXUAT VALUES (N'SX0001', N'Asus'), (N'SX0002', N'Kingston'), (N'SX0003', N'Seagate');
INSERT INTO NUOCSX VALUES (N'PV0001', N'Việt Nam'), (N'PV0002', N'Đài Loan'), (N'PV0003', N'Trung Quốc');
GO
